/*
 * Checks the MVVM helpers: DelegateCommand with and without a parameter, how value-type commands
 * treat a null parameter, and how CollectionSynchronizer places a replaced item with and without
 * keepOrdering.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Almeto.Mvvm;
using Xunit;

namespace Tests
{
    public class AlmetoMvvmTests
    {
        [Fact]
        public void DelegateCommand_executes_and_asks_can_execute()
        {
            var executed = 0;
            var enabled = false;
            // The predicate is asked on every CanExecute, so toggling enabled after construction
            // changes the answer.
            var command = new DelegateCommand(() => executed++, () => enabled);
            var changed = 0;
            command.CanExecuteChanged += (s, e) => changed++;

            Assert.False(command.CanExecute(null));
            enabled = true;
            Assert.True(command.CanExecute(null));
            command.Execute(null);
            command.CallRaiseCanExecuteChanged();

            Assert.Equal(1, executed);
            // Across Execute and the explicit raise, only one CanExecuteChanged arrives.
            Assert.Equal(1, changed);
            // Without a predicate, the command is always executable.
            Assert.True(new DelegateCommand(() => { }).CanExecute(null));
        }

        [Fact]
        public void DelegateCommand_of_T_hands_on_its_parameter()
        {
            var received = new List<int>();
            var command = new DelegateCommand<int>(received.Add, n => n > 0);

            Assert.False(command.CanExecute(0));
            Assert.True(command.CanExecute(3));
            command.Execute(3);

            Assert.Equal(new[] { 3 }, received);
            Assert.True(new DelegateCommand<int>(n => { }).CanExecute(-1));
        }

        [Fact]
        public void Commands_of_a_value_type_answer_a_null_parameter_with_its_default()
        {
            // Null becomes default(int), 0, which fails n > 0. For the byte command it becomes 0,
            // which passes mapa == 0.
            Assert.False(new DelegateCommand<int>(n => { }, n => n > 0).CanExecute(null));
            Assert.True(new AsyncDelegateWithParameterCommand<byte, int>((mapa, progress) => Task.CompletedTask, mapa => mapa == 0).CanExecute(null));
        }

        [Theory]
        [InlineData(true, new[] { "5", "2" })]
        [InlineData(false, new[] { "2", "5" })]
        public void CollectionSynchronizer_replaces_the_converted_item(bool keepOrdering, string[] expected)
        {
            var first = new List<int> { 1, 2 };
            var second = new List<object>();
            // Sync copies first into second through the converter, giving "1", "2".
            var synchronizer = new CollectionSynchronizer(first, second, keepOrdering: keepOrdering) { FirstToSecondConverter = n => n.ToString() };
            synchronizer.Sync();

            // first[0] = 5, as its collection observer hands it on (the event managers don't run under Mono)
            first[0] = 5;
            // Arguments are the old items, the new items and the index. With keepOrdering "5"
            // takes index 0; without it the replacement is appended, giving "2", "5".
            typeof(CollectionSynchronizer).GetMethod("OnFirstReplace", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(synchronizer, new object[] { new[] { 1 }, new[] { 5 }, 0 });

            Assert.Equal<object>(expected, second);
        }
    }
}
