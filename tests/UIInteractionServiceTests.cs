/*
 * Checks that FileFilter keeps its extensions and description whether built from one extension, an
 * array or Create, and that a null array is rejected with the parameter name.
 */
using System;
using UIInteractionService.Interfaces;
using Xunit;

namespace Tests
{
    public class UIInteractionServiceTests
    {
        [Fact]
        public void FileFilter_takes_one_or_several_extensions()
        {
            var one = new FileFilter("map", "Mapas");
            // A null description is kept as null.
            var several = new FileFilter(new[] { "map", "pmap" }, null);
            // Create takes the description first, then any number of extensions.
            var created = FileFilter.Create("Mapas", "map", "pmap");

            Assert.Equal(new[] { "map" }, one.Extensions);
            Assert.Equal("Mapas", one.Description);
            Assert.Equal(new[] { "map", "pmap" }, several.Extensions);
            Assert.Null(several.Description);
            Assert.Equal(new[] { "map", "pmap" }, created.Extensions);
            Assert.Equal("Mapas", created.Description);
        }

        [Fact]
        public void FileFilter_refuses_null_extensions()
        {
            // The cast selects the string[] constructor; a bare null would be ambiguous between
            // the string and string[] overloads.
            var error = Assert.Throws<ArgumentNullException>(() => new FileFilter((string[])null, "Mapas"));
            Assert.Equal("extensions", error.ParamName);
        }
    }
}
