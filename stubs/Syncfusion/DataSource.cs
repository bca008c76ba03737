// Stand-in for Syncfusion.DataSource (not served here): the sorted, grouped and filtered view of a list's items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using Syncfusion.DataSource.Extensions;

namespace Syncfusion.DataSource
{
    public enum ListSortDirection
    {
        Ascending,
        Descending
    }

    public class SortDescriptor
    {
        public string PropertyName { get; set; }

        public ListSortDirection Direction { get; set; }
    }

    /// <summary>
    /// In this stub the descriptor holds only a property name. Syncfusion's GroupDescriptor also
    /// takes a KeySelector and a Comparer.
    /// </summary>
    public class GroupDescriptor
    {
        public string PropertyName { get; set; }
    }

    public class DataSource
    {
        IEnumerable source;
        List<object> displayItems = new List<object>();

        public DataSource()
        {
            SortDescriptors.CollectionChanged += (s, e) => Refresh();
            GroupDescriptors.CollectionChanged += (s, e) => Refresh();
        }

        public ObservableCollection<SortDescriptor> SortDescriptors { get; } = new ObservableCollection<SortDescriptor>();

        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new ObservableCollection<GroupDescriptor>();

        // Only items for which it answers true are shown; applied by RefreshFilter.
        public Func<object, bool> Filter { get; set; }

        // The items as shown: filtered, sorted, and with a GroupResult before each group when grouped.
        public IList DisplayItems => displayItems.AsReadOnly();

        public IEnumerable Source
        {
            get => source;
            set
            {
                if (ReferenceEquals(source, value))
                {
                    return;
                }
                if (source is INotifyCollectionChanged oldSource)
                {
                    oldSource.CollectionChanged -= OnSourceCollectionChanged;
                }
                source = value;
                if (source is INotifyCollectionChanged newSource)
                {
                    newSource.CollectionChanged += OnSourceCollectionChanged;
                }
                Refresh();
            }
        }

        public event NotifyCollectionChangedEventHandler SourceCollectionChanged;

        // Raised after DisplayItems was rebuilt.
        internal event EventHandler DisplayItemsChanged;

        public void RefreshFilter() => Refresh();

        void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
            SourceCollectionChanged?.Invoke(sender, e);
        }

        void Refresh()
        {
            IEnumerable<object> items = source == null ? Enumerable.Empty<object>() : source.Cast<object>().ToList();
            if (Filter != null)
            {
                items = items.Where(Filter);
            }
            IOrderedEnumerable<object> ordered = null;
            foreach (var descriptor in SortDescriptors)
            {
                var name = descriptor.PropertyName;
                Func<object, object> key = item => ReadProperty(item, name);
                var descending = descriptor.Direction == ListSortDirection.Descending;
                if (ordered == null)
                {
                    ordered = descending ? items.OrderByDescending(key, Comparer<object>.Default) : items.OrderBy(key, Comparer<object>.Default);
                }
                else
                {
                    ordered = descending ? ordered.ThenByDescending(key, Comparer<object>.Default) : ordered.ThenBy(key, Comparer<object>.Default);
                }
            }
            var records = (ordered ?? items).ToList();
            // Only the first descriptor with a property name is used here, which gives one flat
            // level of groups. Syncfusion's DataSource nests a further level for each extra
            // GroupDescriptor.
            var grouping = GroupDescriptors.FirstOrDefault(g => !string.IsNullOrEmpty(g.PropertyName));
            if (grouping == null)
            {
                displayItems = records;
            }
            else
            {
                // Groups come in the order their first record comes.
                var groups = new List<GroupResult>();
                foreach (var record in records)
                {
                    var key = ReadProperty(record, grouping.PropertyName);
                    var group = groups.FirstOrDefault(g => Equals(g.Key, key));
                    if (group == null)
                    {
                        group = new GroupResult { Key = key };
                        groups.Add(group);
                    }
                    group.Items.Add(record);
                }
                displayItems = new List<object>();
                foreach (var group in groups)
                {
                    displayItems.Add(group);
                    displayItems.AddRange(group.Items);
                }
            }
            DisplayItemsChanged?.Invoke(this, EventArgs.Empty);
        }

        // A property path such as "Team.Name", read by reflection; null where a step is missing.
        static object ReadProperty(object item, string path)
        {
            var value = item;
            foreach (var part in (path ?? string.Empty).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (value == null)
                {
                    return null;
                }
                var property = value.GetType().GetRuntimeProperty(part);
                if (property == null)
                {
                    return null;
                }
                value = property.GetValue(value);
            }
            return value;
        }
    }
}

namespace Syncfusion.DataSource.Extensions
{
    // A group's header item in DisplayItems: its key and the records under it.
    public class GroupResult
    {
        public object Key { get; set; }

        public IList<object> Items { get; } = new List<object>();

        public override string ToString() => Key?.ToString() ?? string.Empty;
    }
}
