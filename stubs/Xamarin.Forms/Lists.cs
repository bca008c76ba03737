// Stand-in for Xamarin.Forms (not served here): templates and lists (DataTemplate, BindableLayout, CollectionView,
// CarouselView, ListView and cells). Each list realises one view per item with the item as its BindingContext.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Phone;

namespace Xamarin.Forms
{
    public partial class ElementTemplate : IDataTemplate
    {
        Func<object> _loadTemplate;

        internal ElementTemplate()
        {
        }

        internal ElementTemplate(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            _loadTemplate = () => Activator.CreateInstance(type);
        }

        internal ElementTemplate(Func<object> loadTemplate)
        {
            _loadTemplate = loadTemplate ?? throw new ArgumentNullException(nameof(loadTemplate));
        }

        Func<object> IDataTemplate.LoadTemplate
        {
            get => _loadTemplate;
            set => _loadTemplate = value;
        }

        public object CreateContent()
        {
            if (_loadTemplate == null)
                throw new InvalidOperationException("LoadTemplate should not be null");
            if (this is DataTemplateSelector)
                throw new InvalidOperationException("Cannot call CreateContent directly on a DataTemplateSelector");
            return _loadTemplate();
        }
    }

    public partial class DataTemplate : ElementTemplate
    {
        public DataTemplate()
        {
        }

        public DataTemplate(Type type) : base(type)
        {
        }

        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate)
        {
        }
    }

    public abstract partial class DataTemplateSelector : DataTemplate
    {
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            var template = OnSelectTemplate(item, container);
            if (template is DataTemplateSelector)
                throw new NotSupportedException("DataTemplateSelector.OnSelectTemplate must not return another DataTemplateSelector");
            return template;
        }

        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public static partial class BindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.CreateAttached("ItemsSource", typeof(IEnumerable), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => Controller(b)?.Update());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached("ItemTemplate", typeof(DataTemplate), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => Controller(b)?.Update(true));
        public static readonly BindableProperty ItemTemplateSelectorProperty = BindableProperty.CreateAttached("ItemTemplateSelector", typeof(DataTemplateSelector), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => Controller(b)?.Update(true));
        public static readonly BindableProperty EmptyViewProperty = BindableProperty.CreateAttached("EmptyView", typeof(object), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => Controller(b)?.Update());
        public static readonly BindableProperty EmptyViewTemplateProperty = BindableProperty.CreateAttached("EmptyViewTemplate", typeof(DataTemplate), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => Controller(b)?.Update());

        static readonly BindableProperty ControllerProperty = BindableProperty.CreateAttached("BindableLayoutController", typeof(LayoutController), typeof(BindableLayout), null);

        public static IEnumerable GetItemsSource(BindableObject b) => (IEnumerable)b.GetValue(ItemsSourceProperty);
        public static void SetItemsSource(BindableObject b, IEnumerable value) => b.SetValue(ItemsSourceProperty, value);
        public static DataTemplate GetItemTemplate(BindableObject b) => (DataTemplate)b.GetValue(ItemTemplateProperty);
        public static void SetItemTemplate(BindableObject b, DataTemplate value) => b.SetValue(ItemTemplateProperty, value);
        public static DataTemplateSelector GetItemTemplateSelector(BindableObject b) => (DataTemplateSelector)b.GetValue(ItemTemplateSelectorProperty);
        public static void SetItemTemplateSelector(BindableObject b, DataTemplateSelector value) => b.SetValue(ItemTemplateSelectorProperty, value);
        public static object GetEmptyView(BindableObject b) => b.GetValue(EmptyViewProperty);
        public static void SetEmptyView(BindableObject b, object value) => b.SetValue(EmptyViewProperty, value);
        public static DataTemplate GetEmptyViewTemplate(BindableObject b) => (DataTemplate)b.GetValue(EmptyViewTemplateProperty);
        public static void SetEmptyViewTemplate(BindableObject b, DataTemplate value) => b.SetValue(EmptyViewTemplateProperty, value);

        static LayoutController Controller(BindableObject b)
        {
            if (!(b is Layout<View> layout))
                return null;
            var controller = (LayoutController)b.GetValue(ControllerProperty);
            if (controller == null)
                b.SetValue(ControllerProperty, controller = new LayoutController(layout));
            return controller;
        }

        // Keeps the layout's children in step with the items: one view per item, made from the template.
        sealed class LayoutController
        {
            readonly Layout<View> _layout;
            readonly ItemsRealizer _realizer;
            View _emptyView;

            public LayoutController(Layout<View> layout)
            {
                _layout = layout;
                _realizer = new ItemsRealizer(layout, Create, v => { }, v => { });
                _realizer.Changed += (s, e) => Sync();
            }

            Element Create(object item)
            {
                var template = (DataTemplate)GetItemTemplateSelector(_layout) ?? GetItemTemplate(_layout);
                var content = template != null ? ItemsRealizer.CreateFromTemplate(template, item, _layout) : null;
                return content as View ?? new Label { Text = item?.ToString() };
            }

            public void Update(bool recreate = false)
            {
                var source = GetItemsSource(_layout);
                if (source != _realizer.Source)
                    _realizer.Source = source;
                else
                    _realizer.Refresh(recreate);
            }

            void Sync()
            {
                var views = _realizer.Items.Select(i => (View)i.View).ToList();
                if (views.Count == 0 && GetItemsSource(_layout) != null)
                {
                    if (_emptyView == null)
                    {
                        var empty = GetEmptyView(_layout);
                        _emptyView = empty as View ?? (GetEmptyViewTemplate(_layout)?.CreateContent() as View)
                            ?? (empty != null ? new Label { Text = empty.ToString() } : null);
                    }
                    if (_emptyView != null)
                        views.Add(_emptyView);
                }
                var children = _layout.Children;
                for (var i = children.Count - 1; i >= 0; i--)
                {
                    if (!views.Contains(children[i]))
                        children.RemoveAt(i);
                }
                for (var i = 0; i < views.Count; i++)
                {
                    var current = children.IndexOf(views[i]);
                    if (current == i)
                        continue;
                    if (current >= 0)
                        children.RemoveAt(current);
                    children.Insert(i, views[i]);
                }
            }
        }
    }

    public interface IItemsLayout
    {
    }

    [TypeConverter(typeof(ItemsLayoutTypeConverter))]
    public abstract partial class ItemsLayout : BindableObject, IItemsLayout
    {
        public static readonly BindableProperty SnapPointsAlignmentProperty = BindableProperty.Create(nameof(SnapPointsAlignment), typeof(SnapPointsAlignment), typeof(ItemsLayout), SnapPointsAlignment.Start);
        public static readonly BindableProperty SnapPointsTypeProperty = BindableProperty.Create(nameof(SnapPointsType), typeof(SnapPointsType), typeof(ItemsLayout), SnapPointsType.None);

        protected ItemsLayout(ItemsLayoutOrientation orientation)
        {
            Orientation = orientation;
        }

        public ItemsLayoutOrientation Orientation { get; }

        public SnapPointsAlignment SnapPointsAlignment
        {
            get => (SnapPointsAlignment)GetValue(SnapPointsAlignmentProperty);
            set => SetValue(SnapPointsAlignmentProperty, value);
        }

        public SnapPointsType SnapPointsType
        {
            get => (SnapPointsType)GetValue(SnapPointsTypeProperty);
            set => SetValue(SnapPointsTypeProperty, value);
        }
    }

    public partial class LinearItemsLayout : ItemsLayout
    {
        public static readonly IItemsLayout Vertical = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
        public static readonly IItemsLayout Horizontal = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
        public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(LinearItemsLayout), 0.0);

        public LinearItemsLayout(ItemsLayoutOrientation orientation) : base(orientation)
        {
        }

        public double ItemSpacing
        {
            get => (double)GetValue(ItemSpacingProperty);
            set => SetValue(ItemSpacingProperty, value);
        }
    }

    public partial class GridItemsLayout : ItemsLayout
    {
        public static readonly BindableProperty SpanProperty = BindableProperty.Create(nameof(Span), typeof(int), typeof(GridItemsLayout), 1);
        public static readonly BindableProperty VerticalItemSpacingProperty = BindableProperty.Create(nameof(VerticalItemSpacing), typeof(double), typeof(GridItemsLayout), 0.0);
        public static readonly BindableProperty HorizontalItemSpacingProperty = BindableProperty.Create(nameof(HorizontalItemSpacing), typeof(double), typeof(GridItemsLayout), 0.0);

        public GridItemsLayout(ItemsLayoutOrientation orientation) : base(orientation)
        {
        }

        public GridItemsLayout(int span, ItemsLayoutOrientation orientation) : base(orientation)
        {
            Span = span;
        }

        public int Span
        {
            get => (int)GetValue(SpanProperty);
            set => SetValue(SpanProperty, value);
        }

        public double VerticalItemSpacing
        {
            get => (double)GetValue(VerticalItemSpacingProperty);
            set => SetValue(VerticalItemSpacingProperty, value);
        }

        public double HorizontalItemSpacing
        {
            get => (double)GetValue(HorizontalItemSpacingProperty);
            set => SetValue(HorizontalItemSpacingProperty, value);
        }
    }

    public partial class ItemsLayoutTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var parts = (value ?? "").Split(',').Select(p => p.Trim()).ToArray();
            switch (parts[0])
            {
                case "VerticalList": return new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
                case "HorizontalList": return new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
                case "VerticalGrid": return new GridItemsLayout(parts.Length > 1 ? int.Parse(parts[1]) : 1, ItemsLayoutOrientation.Vertical);
                case "HorizontalGrid": return new GridItemsLayout(parts.Length > 1 ? int.Parse(parts[1]) : 1, ItemsLayoutOrientation.Horizontal);
                default: throw Fail(value, typeof(IItemsLayout));
            }
        }
    }

    public partial class ItemsViewScrolledEventArgs : EventArgs
    {
        public double HorizontalOffset { get; set; }
        public double VerticalOffset { get; set; }
        public int FirstVisibleItemIndex { get; set; }
        public int CenterItemIndex { get; set; }
        public int LastVisibleItemIndex { get; set; }
    }

    public partial class ScrollToRequestEventArgs : EventArgs
    {
        public ScrollToRequestEventArgs(int index, ScrollToPosition position, bool isAnimated)
        {
            Index = index;
            ScrollToPosition = position;
            IsAnimated = isAnimated;
        }

        public int Index { get; }
        public ScrollToPosition ScrollToPosition { get; }
        public bool IsAnimated { get; }
    }

    public abstract partial class ItemsView : View, IItemsHost
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).OnItemsSourceChanged());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).Realizer.Rebuild());
        public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(nameof(EmptyView), typeof(object), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((Element)b).SwapChild(o as Element, n as Element));
        /// <summary>
        /// This template is only stored in this stub, and no empty view is ever built from it.
        /// Xamarin.Forms uses it to build the empty view when ItemsSource has no items.
        /// </summary>
        public static readonly BindableProperty EmptyViewTemplateProperty = BindableProperty.Create(nameof(EmptyViewTemplate), typeof(DataTemplate), typeof(ItemsView), null);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);
        public static readonly BindableProperty RemainingItemsThresholdProperty = BindableProperty.Create(nameof(RemainingItemsThreshold), typeof(int), typeof(ItemsView), -1);
        /// <summary>
        /// The command is only stored in this stub and is never run, and there is no
        /// RemainingItemsThresholdReached event. Xamarin.Forms raises that event and runs the
        /// command when scrolling comes within this many items of the end.
        /// </summary>
        public static readonly BindableProperty RemainingItemsThresholdReachedCommandProperty = BindableProperty.Create(nameof(RemainingItemsThresholdReachedCommand), typeof(ICommand), typeof(ItemsView), null);

        ItemsRealizer _realizer;

        internal ItemsRealizer Realizer => _realizer ?? (_realizer = new ItemsRealizer(this, CreateItemView));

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

        public object EmptyView
        {
            get => GetValue(EmptyViewProperty);
            set => SetValue(EmptyViewProperty, value);
        }

        public DataTemplate EmptyViewTemplate
        {
            get => (DataTemplate)GetValue(EmptyViewTemplateProperty);
            set => SetValue(EmptyViewTemplateProperty, value);
        }

        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty);
            set => SetValue(HorizontalScrollBarVisibilityProperty, value);
        }

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty);
            set => SetValue(VerticalScrollBarVisibilityProperty, value);
        }

        public int RemainingItemsThreshold
        {
            get => (int)GetValue(RemainingItemsThresholdProperty);
            set => SetValue(RemainingItemsThresholdProperty, value);
        }

        public ICommand RemainingItemsThresholdReachedCommand
        {
            get => (ICommand)GetValue(RemainingItemsThresholdReachedCommandProperty);
            set => SetValue(RemainingItemsThresholdReachedCommandProperty, value);
        }

        public event EventHandler<ItemsViewScrolledEventArgs> Scrolled;
        public event EventHandler<ScrollToRequestEventArgs> ScrollToRequested;

        public IReadOnlyList<RealizedItem> RealizedItems => Realizer.Items;

        void OnItemsSourceChanged() => Realizer.Source = ItemsSource;

        Element CreateItemView(object item)
        {
            var content = ItemTemplate != null ? ItemsRealizer.CreateFromTemplate(ItemTemplate, item, this) : null;
            return content as View ?? new Label { Text = item?.ToString() };
        }

        public virtual void TapItem(object item)
        {
        }

        /// <summary>
        /// Besides ScrollToRequested, this stub also raises Scrolled at once. In that Scrolled, the
        /// first, centre and last visible indices all equal the target index and both offsets stay
        /// at zero. In Xamarin.Forms this call only raises ScrollToRequested, and Scrolled comes
        /// later, when the platform actually scrolls.
        /// </summary>
        public void ScrollTo(int index, int groupIndex = -1, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true)
        {
            ScrollToRequested?.Invoke(this, new ScrollToRequestEventArgs(index, position, animate));
            Scrolled?.Invoke(this, new ItemsViewScrolledEventArgs { FirstVisibleItemIndex = index, CenterItemIndex = index, LastVisibleItemIndex = index });
        }

        /// <summary>
        /// The item is looked up only among realized items, and an item that isn't found raises
        /// nothing. Xamarin.Forms instead puts the item itself into the ScrollToRequested arguments
        /// and leaves finding it to the platform.
        /// </summary>
        public void ScrollTo(object item, object group = null, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true)
        {
            var index = RealizedItems.ToList().FindIndex(r => Equals(r.Item, item));
            if (index >= 0)
                ScrollTo(index, -1, position, animate);
        }

        internal override IEnumerable<Element> ChildElements
        {
            get
            {
                var result = base.ChildElements.Concat(Realizer.Items.Select(i => i.View));
                return EmptyView is Element empty ? result.Concat(new[] { empty }) : result;
            }
        }
    }

    public partial class StructuredItemsView : ItemsView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((Element)b).SwapChild(o as Element, n as Element));
        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((Element)b).SwapChild(o as Element, n as Element));
        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(IItemsLayout), typeof(StructuredItemsView), LinearItemsLayout.Vertical);
        public static readonly BindableProperty ItemSizingStrategyProperty = BindableProperty.Create(nameof(ItemSizingStrategy), typeof(ItemSizingStrategy), typeof(StructuredItemsView), ItemSizingStrategy.MeasureAllItems);

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public object Footer
        {
            get => GetValue(FooterProperty);
            set => SetValue(FooterProperty, value);
        }

        [TypeConverter(typeof(ItemsLayoutTypeConverter))]
        public IItemsLayout ItemsLayout
        {
            get => (IItemsLayout)GetValue(ItemsLayoutProperty);
            set => SetValue(ItemsLayoutProperty, value);
        }

        public ItemSizingStrategy ItemSizingStrategy
        {
            get => (ItemSizingStrategy)GetValue(ItemSizingStrategyProperty);
            set => SetValue(ItemSizingStrategyProperty, value);
        }

        internal override IEnumerable<Element> ChildElements
            => base.ChildElements.Concat(new[] { Header as Element, Footer as Element }.Where(e => e != null));
    }

    public partial class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IReadOnlyList<object> previousSelection, IReadOnlyList<object> currentSelection)
        {
            PreviousSelection = previousSelection;
            CurrentSelection = currentSelection;
        }

        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    public partial class SelectableItemsView : StructuredItemsView
    {
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SelectableItemsView), SelectionMode.None);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableItemsView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectableItemsView)b).OnSelectedItemChanged(o, n));
        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(IList<object>), typeof(SelectableItemsView), null, BindingMode.OneWay,
            defaultValueCreator: b => new ObservableCollection<object>());
        public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SelectableItemsView), null);
        public static readonly BindableProperty SelectionChangedCommandParameterProperty = BindableProperty.Create(nameof(SelectionChangedCommandParameter), typeof(object), typeof(SelectableItemsView), null);

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public IList<object> SelectedItems
        {
            get => (IList<object>)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        public ICommand SelectionChangedCommand
        {
            get => (ICommand)GetValue(SelectionChangedCommandProperty);
            set => SetValue(SelectionChangedCommandProperty, value);
        }

        public object SelectionChangedCommandParameter
        {
            get => GetValue(SelectionChangedCommandParameterProperty);
            set => SetValue(SelectionChangedCommandParameterProperty, value);
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        void OnSelectedItemChanged(object oldValue, object newValue)
        {
            var previous = oldValue == null ? new List<object>() : new List<object> { oldValue };
            var current = newValue == null ? new List<object>() : new List<object> { newValue };
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(previous, current));
            var command = SelectionChangedCommand;
            if (command?.CanExecute(SelectionChangedCommandParameter) == true)
                command.Execute(SelectionChangedCommandParameter);
        }

        public override void TapItem(object item)
        {
            if (!IsEnabled)
                return;
            if (SelectionMode == SelectionMode.Single)
                SelectedItem = item;
            else if (SelectionMode == SelectionMode.Multiple)
            {
                var previous = SelectedItems.ToList();
                if (!SelectedItems.Remove(item))
                    SelectedItems.Add(item);
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(previous, SelectedItems.ToList()));
                if (SelectionChangedCommand?.CanExecute(SelectionChangedCommandParameter) == true)
                    SelectionChangedCommand.Execute(SelectionChangedCommandParameter);
            }
        }
    }

    public partial class GroupableItemsView : SelectableItemsView
    {
        public static readonly BindableProperty IsGroupedProperty = BindableProperty.Create(nameof(IsGrouped), typeof(bool), typeof(GroupableItemsView), false);
        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(GroupableItemsView), null);

        public bool IsGrouped
        {
            get => (bool)GetValue(IsGroupedProperty);
            set => SetValue(IsGroupedProperty, value);
        }

        public DataTemplate GroupHeaderTemplate
        {
            get => (DataTemplate)GetValue(GroupHeaderTemplateProperty);
            set => SetValue(GroupHeaderTemplateProperty, value);
        }
    }

    public partial class ReorderableItemsView : GroupableItemsView
    {
        public static readonly BindableProperty CanReorderItemsProperty = BindableProperty.Create(nameof(CanReorderItems), typeof(bool), typeof(ReorderableItemsView), false);

        public bool CanReorderItems
        {
            get => (bool)GetValue(CanReorderItemsProperty);
            set => SetValue(CanReorderItemsProperty, value);
        }
    }

    public partial class CollectionView : ReorderableItemsView
    {
    }

    public partial class CurrentItemChangedEventArgs : EventArgs
    {
        internal CurrentItemChangedEventArgs(object previousItem, object currentItem)
        {
            PreviousItem = previousItem;
            CurrentItem = currentItem;
        }

        public object PreviousItem { get; }
        public object CurrentItem { get; }
    }

    public partial class PositionChangedEventArgs : EventArgs
    {
        internal PositionChangedEventArgs(int previousPosition, int currentPosition)
        {
            PreviousPosition = previousPosition;
            CurrentPosition = currentPosition;
        }

        public int PreviousPosition { get; }
        public int CurrentPosition { get; }
    }

    public partial class CarouselView : ItemsView
    {
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselView), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselView)b).OnPositionChanged((int)o, (int)n));
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(object), typeof(CarouselView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselView)b).OnCurrentItemChanged(o, n));
        public static readonly BindableProperty LoopProperty = BindableProperty.Create(nameof(Loop), typeof(bool), typeof(CarouselView), true);
        public static readonly BindableProperty IsSwipeEnabledProperty = BindableProperty.Create(nameof(IsSwipeEnabled), typeof(bool), typeof(CarouselView), true);
        public static readonly BindableProperty IsBounceEnabledProperty = BindableProperty.Create(nameof(IsBounceEnabled), typeof(bool), typeof(CarouselView), true);
        public static readonly BindableProperty IsScrollAnimatedProperty = BindableProperty.Create(nameof(IsScrollAnimated), typeof(bool), typeof(CarouselView), true);
        public static readonly BindableProperty PeekAreaInsetsProperty = BindableProperty.Create(nameof(PeekAreaInsets), typeof(Thickness), typeof(CarouselView), default(Thickness));
        /// <summary>
        /// The default layout in this stub keeps the base snap settings of None and Start. The
        /// Xamarin.Forms carousel default is a horizontal layout that snaps MandatorySingle to
        /// Center.
        /// </summary>
        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(LinearItemsLayout), typeof(CarouselView), null,
            defaultValueCreator: b => new LinearItemsLayout(ItemsLayoutOrientation.Horizontal));
        public static readonly BindableProperty CurrentItemChangedCommandProperty = BindableProperty.Create(nameof(CurrentItemChangedCommand), typeof(ICommand), typeof(CarouselView), null);
        public static readonly BindableProperty PositionChangedCommandProperty = BindableProperty.Create(nameof(PositionChangedCommand), typeof(ICommand), typeof(CarouselView), null);
        public static readonly BindableProperty IndicatorViewProperty = BindableProperty.Create(nameof(IndicatorView), typeof(IndicatorView), typeof(CarouselView), null,
            propertyChanged: (b, o, n) => ((CarouselView)b).UpdateIndicator());

        bool _syncing;

        public CarouselView()
        {
            Realizer.Changed += (s, e) => SyncCurrent();
        }

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public object CurrentItem
        {
            get => GetValue(CurrentItemProperty);
            set => SetValue(CurrentItemProperty, value);
        }

        public bool Loop
        {
            get => (bool)GetValue(LoopProperty);
            set => SetValue(LoopProperty, value);
        }

        public bool IsSwipeEnabled
        {
            get => (bool)GetValue(IsSwipeEnabledProperty);
            set => SetValue(IsSwipeEnabledProperty, value);
        }

        public bool IsBounceEnabled
        {
            get => (bool)GetValue(IsBounceEnabledProperty);
            set => SetValue(IsBounceEnabledProperty, value);
        }

        public bool IsScrollAnimated
        {
            get => (bool)GetValue(IsScrollAnimatedProperty);
            set => SetValue(IsScrollAnimatedProperty, value);
        }

        public Thickness PeekAreaInsets
        {
            get => (Thickness)GetValue(PeekAreaInsetsProperty);
            set => SetValue(PeekAreaInsetsProperty, value);
        }

        public LinearItemsLayout ItemsLayout
        {
            get => (LinearItemsLayout)GetValue(ItemsLayoutProperty);
            set => SetValue(ItemsLayoutProperty, value);
        }

        public ICommand CurrentItemChangedCommand
        {
            get => (ICommand)GetValue(CurrentItemChangedCommandProperty);
            set => SetValue(CurrentItemChangedCommandProperty, value);
        }

        public ICommand PositionChangedCommand
        {
            get => (ICommand)GetValue(PositionChangedCommandProperty);
            set => SetValue(PositionChangedCommandProperty, value);
        }

        public IndicatorView IndicatorView
        {
            get => (IndicatorView)GetValue(IndicatorViewProperty);
            set => SetValue(IndicatorViewProperty, value);
        }

        public event EventHandler<CurrentItemChangedEventArgs> CurrentItemChanged;
        public event EventHandler<PositionChangedEventArgs> PositionChanged;

        void SyncCurrent()
        {
            var items = RealizedItems;
            if (items.Count == 0)
                return;
            var position = Math.Max(0, Math.Min(Position, items.Count - 1));
            if (position != Position)
                Position = position;
            else if (!Equals(CurrentItem, items[position].Item))
                CurrentItem = items[position].Item;
            UpdateIndicator();
        }

        void UpdateIndicator()
        {
            var indicator = IndicatorView;
            if (indicator == null)
                return;
            indicator.Count = RealizedItems.Count;
            indicator.Position = Position;
        }

        void OnPositionChanged(int oldValue, int newValue)
        {
            if (!_syncing)
            {
                _syncing = true;
                var items = RealizedItems;
                if (newValue >= 0 && newValue < items.Count)
                    CurrentItem = items[newValue].Item;
                _syncing = false;
            }
            UpdateIndicator();
            PositionChanged?.Invoke(this, new PositionChangedEventArgs(oldValue, newValue));
            if (PositionChangedCommand?.CanExecute(newValue) == true)
                PositionChangedCommand.Execute(newValue);
        }

        void OnCurrentItemChanged(object oldValue, object newValue)
        {
            if (!_syncing)
            {
                _syncing = true;
                var index = RealizedItems.ToList().FindIndex(r => Equals(r.Item, newValue));
                if (index >= 0)
                    Position = index;
                _syncing = false;
            }
            CurrentItemChanged?.Invoke(this, new CurrentItemChangedEventArgs(oldValue, newValue));
            if (CurrentItemChangedCommand?.CanExecute(newValue) == true)
                CurrentItemChangedCommand.Execute(newValue);
        }

        // A swipe moves to the next or previous item.
        public void Swipe(bool forward)
        {
            var count = RealizedItems.Count;
            if (count == 0 || !IsSwipeEnabled)
                return;
            var next = Position + (forward ? 1 : -1);
            if (next >= count)
                next = Loop ? 0 : count - 1;
            if (next < 0)
                next = Loop ? count - 1 : 0;
            Position = next;
        }

        public override void TapItem(object item)
        {
        }
    }

    public partial class IndicatorView
    {
    }

    public partial class Cell : Element
    {
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(Cell), true);

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        public double Height { get; set; } = -1;

        public event EventHandler Tapped;
        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        public void SendTapped() => Tapped?.Invoke(this, EventArgs.Empty);
    }

    [ContentProperty(nameof(View))]
    public partial class ViewCell : Cell
    {
        View _view;

        public View View
        {
            get => _view;
            set
            {
                if (_view == value)
                    return;
                OnPropertyChanging();
                SwapChild(_view, value);
                _view = value;
                OnPropertyChanged();
            }
        }

        internal override IEnumerable<Element> ChildElements => _view == null ? base.ChildElements : base.ChildElements.Concat(new[] { _view });
    }

    public partial class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item, int itemIndex)
        {
            Group = group;
            Item = item;
            ItemIndex = itemIndex;
        }

        public object Group { get; }
        public object Item { get; }
        public int ItemIndex { get; }
    }

    public partial class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex)
        {
            SelectedItem = selectedItem;
            SelectedItemIndex = selectedItemIndex;
        }

        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }

    public partial class ListView : View, IItemsHost
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).Realizer.Source = (IEnumerable)n);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).Realizer.Rebuild());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((ListView)b).OnSelectedItemChanged(n));
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(ListViewSelectionMode), typeof(ListView), ListViewSelectionMode.Single);
        public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create(nameof(HasUnevenRows), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty RowHeightProperty = BindableProperty.Create(nameof(RowHeight), typeof(int), typeof(ListView), -1);
        public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility), typeof(ListView), SeparatorVisibility.Default);
        public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(ListView), Color.Default);
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((Element)b).SwapChild(o as Element, n as Element));
        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((Element)b).SwapChild(o as Element, n as Element));
        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(ListView), false, BindingMode.TwoWay);
        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(ListView), null);
        public static readonly BindableProperty RefreshControlColorProperty = BindableProperty.Create(nameof(RefreshControlColor), typeof(Color), typeof(ListView), Color.Default);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ListView), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ListView), ScrollBarVisibility.Default);

        ItemsRealizer _realizer;

        public ListView()
        {
        }

        public ListView(ListViewCachingStrategy strategy)
        {
            CachingStrategy = strategy;
        }

        internal ItemsRealizer Realizer => _realizer ?? (_realizer = new ItemsRealizer(this, CreateCell));

        public ListViewCachingStrategy CachingStrategy { get; }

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

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ListViewSelectionMode SelectionMode
        {
            get => (ListViewSelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public bool HasUnevenRows
        {
            get => (bool)GetValue(HasUnevenRowsProperty);
            set => SetValue(HasUnevenRowsProperty, value);
        }

        public int RowHeight
        {
            get => (int)GetValue(RowHeightProperty);
            set => SetValue(RowHeightProperty, value);
        }

        public SeparatorVisibility SeparatorVisibility
        {
            get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty);
            set => SetValue(SeparatorVisibilityProperty, value);
        }

        public Color SeparatorColor
        {
            get => (Color)GetValue(SeparatorColorProperty);
            set => SetValue(SeparatorColorProperty, value);
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public object Footer
        {
            get => GetValue(FooterProperty);
            set => SetValue(FooterProperty, value);
        }

        public bool IsPullToRefreshEnabled
        {
            get => (bool)GetValue(IsPullToRefreshEnabledProperty);
            set => SetValue(IsPullToRefreshEnabledProperty, value);
        }

        public bool IsRefreshing
        {
            get => (bool)GetValue(IsRefreshingProperty);
            set => SetValue(IsRefreshingProperty, value);
        }

        public ICommand RefreshCommand
        {
            get => (ICommand)GetValue(RefreshCommandProperty);
            set => SetValue(RefreshCommandProperty, value);
        }

        public Color RefreshControlColor
        {
            get => (Color)GetValue(RefreshControlColorProperty);
            set => SetValue(RefreshControlColorProperty, value);
        }

        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty);
            set => SetValue(HorizontalScrollBarVisibilityProperty, value);
        }

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty);
            set => SetValue(VerticalScrollBarVisibilityProperty, value);
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler Refreshing;
        public event EventHandler<ScrolledEventArgs> Scrolled;

        public IReadOnlyList<RealizedItem> RealizedItems => Realizer.Items;

        /// <summary>
        /// Without a template, this stub makes a ViewCell that holds a Label with the item's
        /// ToString() text. Xamarin.Forms makes a TextCell whose Text is that string.
        /// </summary>
        Element CreateCell(object item)
        {
            var content = ItemTemplate != null ? ItemsRealizer.CreateFromTemplate(ItemTemplate, item, this) : null;
            if (content is View view)
                return new ViewCell { View = view };
            return content as Cell ?? new ViewCell { View = new Label { Text = item?.ToString() } };
        }

        int IndexOf(object item) => Realizer.Items.ToList().FindIndex(r => Equals(r.Item, item));

        void OnSelectedItemChanged(object item) => ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, IndexOf(item)));

        public void TapItem(object item)
        {
            if (!IsEnabled)
                return;
            var index = IndexOf(item);
            if (index >= 0 && Realizer.Items[index].View is Cell cell)
            {
                if (!cell.IsEnabled)
                    return;
                cell.SendTapped();
            }
            if (SelectionMode == ListViewSelectionMode.Single)
                SelectedItem = item;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, index));
        }

        // A pull-to-refresh gesture.
        public void BeginRefresh()
        {
            IsRefreshing = true;
            Refreshing?.Invoke(this, EventArgs.Empty);
            if (RefreshCommand?.CanExecute(null) == true)
                RefreshCommand.Execute(null);
        }

        /// <summary>
        /// The body is empty in this stub, so nothing scrolls and no event is raised. Xamarin.Forms
        /// passes the request on to the platform renderer.
        /// </summary>
        public void ScrollTo(object item, ScrollToPosition position, bool animated)
        {
        }

        internal override IEnumerable<Element> ChildElements
            => base.ChildElements.Concat(new[] { Header as Element }.Where(e => e != null))
                .Concat(Realizer.Items.Select(i => i.View))
                .Concat(new[] { Footer as Element }.Where(e => e != null));
    }
}
