// Stand-in for the DynamicDataDisplay library, written here from its callers in this repository,
// not the real one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    /// <summary>
    /// The points a graph draws, in data coordinates.
    /// </summary>
    public interface IPointDataSource
    {
        IEnumerable<Point> GetPoints();
    }

    /// <summary>
    /// Points made from a sequence of items by the mapping given to <see cref="SetXYMapping"/>.
    /// </summary>
    public class EnumerableDataSource<T> : IPointDataSource
    {
        private readonly IEnumerable<T> _data;
        private Func<T, Point> _mapping;

        public EnumerableDataSource(IEnumerable<T> data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            _data = data;
        }

        public void SetXYMapping(Func<T, Point> mapping)
        {
            _mapping = mapping;
        }

        public IEnumerable<Point> GetPoints()
        {
            if (_mapping == null)
                throw new InvalidOperationException("SetXYMapping was not called.");
            return _data.Select(_mapping);
        }
    }
}
