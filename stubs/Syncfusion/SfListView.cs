// Stand-in for Syncfusion.SfListView (not served here): the list view; it realises one view per shown item through the phone's
// ItemsRealizer, so the phone lists and taps its items, and raises the list's tap, selection, swipe and drag events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms.Control.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Phone;

namespace Syncfusion.ListView.XForms
{
    using DataSource = Syncfusion.DataSource.DataSource;

    public class SfListView : View, IItemsDragHost
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).DataSource.Source = (IEnumerable)newValue);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).Rebuild());

        public static readonly BindableProperty HeaderTemplateProperty =
            BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).Rebuild());

        public static readonly BindableProperty GroupHeaderTemplateProperty =
            BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(SfListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).Rebuild());

        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(DataSource), typeof(SfListView), null,
                defaultValueCreator: bindable => ((SfListView)bindable).Adopt(new DataSource()),
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).OnDataSourceChanged((DataSource)oldValue, (DataSource)newValue));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay);

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);

        public static readonly BindableProperty SelectionGestureProperty =
            BindableProperty.Create(nameof(SelectionGesture), typeof(SelectionGesture), typeof(SfListView), SelectionGesture.Tap);

        /// <summary>
        /// Only stored: nothing in this stub reads it, so selected rows get no highlight, whereas
        /// SfListView paints them with this colour.
        /// </summary>
        public static readonly BindableProperty SelectionBackgroundProperty =
            BindableProperty.Create(nameof(SelectionBackground), typeof(Color), typeof(SfListView), default(Color));

        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(SfListView), null);

        /// <summary>
        /// Only stored: nothing here reads it, so rows are not sized to their content as SfListView
        /// does for Height or DynamicHeight.
        /// </summary>
        public static readonly BindableProperty AutoFitModeProperty =
            BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.None);

        /// <summary>
        /// Read only as the starting ItemSize passed to QueryItemSize; rows are not given this
        /// height, unlike in SfListView.
        /// </summary>
        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 48.0);

        public static readonly BindableProperty ListViewCachingStrategyProperty =
            BindableProperty.Create(nameof(ListViewCachingStrategy), typeof(ListViewCachingStrategy), typeof(SfListView), ListViewCachingStrategy.RecycleTemplate);

        public static readonly BindableProperty DragStartModeProperty =
            BindableProperty.Create(nameof(DragStartMode), typeof(DragStartMode), typeof(SfListView), DragStartMode.None);

        public static readonly BindableProperty AllowGroupExpandCollapseProperty =
            BindableProperty.Create(nameof(AllowGroupExpandCollapse), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty AllowSwipingProperty =
            BindableProperty.Create(nameof(AllowSwiping), typeof(bool), typeof(SfListView), false,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).Rebuild());

        public static readonly BindableProperty RightSwipeTemplateProperty =
            BindableProperty.Create(nameof(RightSwipeTemplate), typeof(DataTemplate), typeof(SfListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).Rebuild());

        public static readonly BindableProperty LeftSwipeTemplateProperty =
            BindableProperty.Create(nameof(LeftSwipeTemplate), typeof(DataTemplate), typeof(SfListView), null);

        /// <summary>
        /// Only stored: nothing here reads it, whereas SfListView lays its items out side by side
        /// when the value is Horizontal.
        /// </summary>
        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(Orientation), typeof(SfListView), Orientation.Vertical);

        public static readonly BindableProperty PaddingProperty = Layout.PaddingProperty;

        // How far a swipe of a whole row goes, in the offsets the swipe events report.
        const double FullSwipe = 200;

        static readonly object HeaderMarker = new object();

        readonly List<object> shown = new List<object>();
        View openSwipeView;
        readonly HashSet<object> collapsedGroups = new HashSet<object>();
        ItemsRealizer realizer;

        public SfListView()
        {
            Licensing.SyncfusionLicenseProvider.ValidateLicense();
            SelectedItems = new ObservableCollection<object>();
            LayoutManager = new LinearLayout(this);
            BindingContextChanged += (s, e) => UpdateHeaderContext();
        }

        ItemsRealizer Realizer
        {
            get
            {
                if (realizer == null)
                {
                    realizer = new ItemsRealizer(this, CreateItemView);
                    realizer.Source = shown;
                }
                return realizer;
            }
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public DataTemplate HeaderTemplate
        {
            get => (DataTemplate)GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        public DataTemplate GroupHeaderTemplate
        {
            get => (DataTemplate)GetValue(GroupHeaderTemplateProperty);
            set => SetValue(GroupHeaderTemplateProperty, value);
        }

        public DataSource DataSource
        {
            get => (DataSource)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ObservableCollection<object> SelectedItems { get; }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public SelectionGesture SelectionGesture
        {
            get => (SelectionGesture)GetValue(SelectionGestureProperty);
            set => SetValue(SelectionGestureProperty, value);
        }

        public Color SelectionBackground
        {
            get => (Color)GetValue(SelectionBackgroundProperty);
            set => SetValue(SelectionBackgroundProperty, value);
        }

        // Run on a tap of a record, with the tap's ItemTappedEventArgs.
        public ICommand TapCommand
        {
            get => (ICommand)GetValue(TapCommandProperty);
            set => SetValue(TapCommandProperty, value);
        }

        public AutoFitMode AutoFitMode
        {
            get => (AutoFitMode)GetValue(AutoFitModeProperty);
            set => SetValue(AutoFitModeProperty, value);
        }

        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public ListViewCachingStrategy ListViewCachingStrategy
        {
            get => (ListViewCachingStrategy)GetValue(ListViewCachingStrategyProperty);
            set => SetValue(ListViewCachingStrategyProperty, value);
        }

        public DragStartMode DragStartMode
        {
            get => (DragStartMode)GetValue(DragStartModeProperty);
            set => SetValue(DragStartModeProperty, value);
        }

        // A tap on a group's header hides or shows its records.
        public bool AllowGroupExpandCollapse
        {
            get => (bool)GetValue(AllowGroupExpandCollapseProperty);
            set => SetValue(AllowGroupExpandCollapseProperty, value);
        }

        // Rows swipe (the phone's "swipe <row> right") only when this is on.
        public bool AllowSwiping
        {
            get => (bool)GetValue(AllowSwipingProperty);
            set => SetValue(AllowSwipingProperty, value);
        }

        // Shown beside a row swiped left, bound to the row's item, until another row is swiped or ResetSwipe.
        public DataTemplate RightSwipeTemplate
        {
            get => (DataTemplate)GetValue(RightSwipeTemplateProperty);
            set => SetValue(RightSwipeTemplateProperty, value);
        }

        // What a row swiped to the right uncovers; rows spring back here (ResetSwipe), so the phone does not show it.
        public DataTemplate LeftSwipeTemplate
        {
            get => (DataTemplate)GetValue(LeftSwipeTemplateProperty);
            set => SetValue(LeftSwipeTemplateProperty, value);
        }

        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        public LinearLayout LayoutManager { get; }

        internal ExtendedScrollView ScrollView { get; } = new ExtendedScrollView();

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<SwipeStartedEventArgs> SwipeStarted;

        public event EventHandler<SwipeOffsetChangedEventArgs> SwipeOffsetChanged;

        public event EventHandler<SwipeEndedEventArgs> SwipeEnded;

        public event EventHandler<ItemDraggingEventArgs> ItemDragging;

        public event EventHandler<GroupExpandCollapseChangingEventArgs> GroupExpanding;

        // Raised for each record shown; a handled size of 0 hides the record.
        public event EventHandler<QueryItemSizeEventArgs> QueryItemSize;

        public IReadOnlyList<RealizedItem> RealizedItems => Realizer.Items;

        // The phone shows a whole list; scrolling changes nothing it shows.
        public void ScrollTo(object item, ScrollToPosition position, bool animated)
        {
        }

        // Closes the row swiped open, if any.
        public void ResetSwipe(bool animated = true)
        {
            // The animated argument is ignored: the open swipe view is hidden at once.
            if (openSwipeView != null)
            {
                openSwipeView.IsVisible = false;
                openSwipeView = null;
            }
        }

        public void TapItem(object item)
        {
            // Taps on the list's header or on a group header raise neither ItemTapped nor
            // TapCommand here, whereas SfListView raises ItemTapped for them with ItemType Header
            // or GroupHeader.
            if (!IsEnabled || ReferenceEquals(item, HeaderMarker))
            {
                return;
            }
            if (item is GroupResult group)
            {
                if (AllowGroupExpandCollapse)
                {
                    if (collapsedGroups.Contains(group.Key))
                    {
                        var expanding = new GroupExpandCollapseChangingEventArgs(group.Key);
                        GroupExpanding?.Invoke(this, expanding);
                        if (expanding.Cancel)
                        {
                            return;
                        }
                        collapsedGroups.Remove(group.Key);
                    }
                    else
                    {
                        // Collapsing raises no event in this stub; SfListView raises
                        // GroupCollapsing first, and a handler can cancel it.
                        collapsedGroups.Add(group.Key);
                    }
                    Refresh();
                }
                return;
            }
            var args = new ItemTappedEventArgs(item, ItemType.Record);
            ItemTapped?.Invoke(this, args);
            var command = TapCommand;
            if (command != null && command.CanExecute(args))
            {
                command.Execute(args);
            }
            if (SelectionGesture == SelectionGesture.Tap)
            {
                Select(item);
            }
        }

        // The platform's side of a drag: the user holds the item and drops it at newIndex (an index among the records shown).
        // ItemDragging reports Start, Dragging and Drop; a handler's Cancel stops it. A drop moves the item in ItemsSource.
        public void DragItem(object item, int newIndex)
        {
            if (DragStartMode == DragStartMode.None)
            {
                throw new InvalidOperationException("The list does not allow dragging.");
            }
            var records = ShownRecords();
            var oldIndex = records.IndexOf(item);
            if (oldIndex < 0 || newIndex < 0 || newIndex >= records.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(newIndex), "The item or the drop position is not in the list.");
            }
            foreach (var action in new[] { DragAction.Start, DragAction.Dragging, DragAction.Drop })
            {
                var args = new ItemDraggingEventArgs
                {
                    Action = action,
                    ItemData = item,
                    OldIndex = oldIndex,
                    NewIndex = action == DragAction.Start ? oldIndex : newIndex
                };
                ItemDragging?.Invoke(this, args);
                if (args.Cancel)
                {
                    return;
                }
            }
            if (oldIndex != newIndex && ItemsSource is IList list && !list.IsReadOnly && !list.IsFixedSize)
            {
                var from = list.IndexOf(item);
                var to = list.IndexOf(records[newIndex]);
                if (from >= 0 && to >= 0)
                {
                    var move = list.GetType().GetMethod("Move", new[] { typeof(int), typeof(int) });
                    if (move != null)
                    {
                        move.Invoke(list, new object[] { from, to });
                    }
                    else
                    {
                        list.RemoveAt(from);
                        list.Insert(to, item);
                    }
                }
            }
        }

        // The items shown, without group headers and the list's header.
        List<object> ShownRecords() => shown.Where(x => !(x is GroupResult) && !ReferenceEquals(x, HeaderMarker)).ToList();

        void Select(object item)
        {
            var added = new List<object>();
            var removed = new List<object>();
            switch (SelectionMode)
            {
                case SelectionMode.None:
                    return;
                case SelectionMode.Single:
                    if (SelectedItems.Count == 1 && Equals(SelectedItems[0], item))
                    {
                        return;
                    }
                    removed.AddRange(SelectedItems);
                    SelectedItems.Clear();
                    SelectedItems.Add(item);
                    added.Add(item);
                    SelectedItem = item;
                    break;
                case SelectionMode.Multiple:
                    if (SelectedItems.Remove(item))
                    {
                        removed.Add(item);
                        SelectedItem = SelectedItems.LastOrDefault();
                    }
                    else
                    {
                        SelectedItems.Add(item);
                        added.Add(item);
                        SelectedItem = item;
                    }
                    break;
            }
            SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(added, removed));
        }

        DataSource Adopt(DataSource dataSource)
        {
            dataSource.DisplayItemsChanged += OnDisplayItemsChanged;
            return dataSource;
        }

        void OnDataSourceChanged(DataSource oldValue, DataSource newValue)
        {
            if (oldValue != null)
            {
                oldValue.DisplayItemsChanged -= OnDisplayItemsChanged;
            }
            if (newValue != null)
            {
                Adopt(newValue);
                if (newValue.Source == null)
                {
                    newValue.Source = ItemsSource;
                }
            }
            Refresh();
        }

        // The source may change off the main thread; the list follows on it.
        void OnDisplayItemsChanged(object sender, EventArgs e)
        {
            if (MainThreadDispatcher.IsRunning && !MainThreadDispatcher.IsMainThread)
            {
                MainThreadDispatcher.Post(Refresh);
            }
            else
            {
                Refresh();
            }
        }

        // What the list shows: the header, then DataSource's items without the records of collapsed groups
        // or those whose queried size is 0.
        void Refresh()
        {
            shown.Clear();
            if (HeaderTemplate != null)
            {
                shown.Add(HeaderMarker);
            }
            var dataSource = (DataSource)GetValue(DataSourceProperty);
            var collapsed = false;
            var index = 0;
            foreach (var item in dataSource?.DisplayItems ?? (IList)new object[0])
            {
                if (item is GroupResult group)
                {
                    collapsed = collapsedGroups.Contains(group.Key);
                    shown.Add(group);
                    continue;
                }
                if (collapsed)
                {
                    continue;
                }
                if (QueryItemSize != null)
                {
                    var query = new QueryItemSizeEventArgs { ItemIndex = index, ItemData = item, ItemType = ItemType.Record, ItemSize = ItemSize };
                    QueryItemSize(this, query);
                    // A handled size above 0 is not applied to the row, whereas SfListView gives
                    // the row the queried size.
                    if (query.Handled && query.ItemSize <= 0)
                    {
                        index++;
                        continue;
                    }
                }
                shown.Add(item);
                index++;
            }
            Realizer.Refresh(false);
        }

        void Rebuild()
        {
            Refresh();
            Realizer.Rebuild();
        }

        Element CreateItemView(object item)
        {
            if (ReferenceEquals(item, HeaderMarker))
            {
                // The header binds to the list's BindingContext, not to an item.
                var headerContent = ItemsRealizer.CreateFromTemplate(HeaderTemplate, BindingContext, this);
                var header = headerContent as View ?? (headerContent as ViewCell)?.View;
                var holder = new ContentView { Content = header };
                if (header != null)
                {
                    header.BindingContext = BindingContext;
                }
                return holder;
            }
            var template = item is GroupResult ? GroupHeaderTemplate : ItemTemplate;
            var content = template == null ? null : ItemsRealizer.CreateFromTemplate(template, item, this);
            var view = content as View ?? (content as ViewCell)?.View;
            if (view != null && AllowSwiping && !(item is GroupResult))
            {
                var swipeContent = RightSwipeTemplate == null ? null : ItemsRealizer.CreateFromTemplate(RightSwipeTemplate, item, this);
                var swipeView = swipeContent as View ?? (swipeContent as ViewCell)?.View;
                var swipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Left | SwipeDirection.Right };
                swipe.Swiped += (s, e) => OnSwiped(item, e.Direction, swipeView);
                view.GestureRecognizers.Add(swipe);
                if (swipeView != null)
                {
                    swipeView.IsVisible = false;
                    return new StackLayout { Spacing = 0, Children = { view, swipeView } };
                }
            }
            return content as Element ?? new Label { Text = item?.ToString() };
        }

        void UpdateHeaderContext()
        {
            var holder = realizer?.Items.FirstOrDefault(r => ReferenceEquals(r.Item, HeaderMarker))?.View as ContentView;
            if (holder?.Content != null)
            {
                holder.Content.BindingContext = BindingContext;
            }
        }

        // A swipe of a row: started, moved a whole row's width (right positive, left negative), ended; a swipe left opens
        // the row's RightSwipeTemplate view.
        void OnSwiped(object item, SwipeDirection direction, View swipeView)
        {
            var records = ShownRecords();
            var index = records.IndexOf(item);
            var started = new SwipeStartedEventArgs { ItemIndex = index, ItemData = item };
            SwipeStarted?.Invoke(this, started);
            if (started.Cancel)
            {
                return;
            }
            // The whole offset comes in one step, with a single SwipeOffsetChanged, whereas
            // SfListView reports the offset repeatedly as the row moves under the finger.
            var offset = direction == SwipeDirection.Left ? -FullSwipe : FullSwipe;
            SwipeOffsetChanged?.Invoke(this, new SwipeOffsetChangedEventArgs { ItemIndex = index, ItemData = item, Offset = offset });
            SwipeEnded?.Invoke(this, new SwipeEndedEventArgs { ItemIndex = index, ItemData = item, SwipeOffset = offset });
            if (direction == SwipeDirection.Left && swipeView != null)
            {
                ResetSwipe();
                swipeView.IsVisible = true;
                openSwipeView = swipeView;
            }
        }
    }

    // The list's layout: scrolling to a row.
    public class LinearLayout
    {
        readonly SfListView listView;

        internal LinearLayout(SfListView listView)
        {
            this.listView = listView;
        }

        /// <summary>
        /// An empty body: nothing scrolls, unlike SfListView's layout manager, which brings the row
        /// at rowIndex into view.
        /// </summary>
        public void ScrollToRowIndex(int rowIndex, bool animated)
        {
        }

        /// <summary>
        /// Also empty; position and animated are ignored as well.
        /// </summary>
        public void ScrollToRowIndex(int rowIndex, ScrollToPosition position, bool animated)
        {
        }
    }

    // Drag handle in an item's template; holding it starts a drag of that item (the phone drags through SfListView.DragItem).
    public class DragIndicatorView : ContentView
    {
        public static readonly BindableProperty ListViewProperty =
            BindableProperty.Create(nameof(ListView), typeof(SfListView), typeof(DragIndicatorView), null);

        public SfListView ListView
        {
            get => (SfListView)GetValue(ListViewProperty);
            set => SetValue(ListViewProperty, value);
        }
    }
}

namespace Syncfusion.ListView.XForms.Control.Helpers
{
    // The scroll view inside a list.
    public class ExtendedScrollView : ScrollView
    {
    }

    public static class SfListViewHelper
    {
        public static ExtendedScrollView GetScrollView(SfListView listView) => listView.ScrollView;
    }
}
