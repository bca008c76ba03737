// Stand-in for Syncfusion.SfListView (not served here): the list's enums and event args.
using System;
using System.Collections.Generic;

namespace Syncfusion.ListView.XForms
{
    public enum AutoFitMode
    {
        None,
        Height,
        DynamicHeight
    }

    /// <summary>
    /// The stub lacks the library's SingleDeselect selection mode, so code or markup naming it
    /// fails against the stub.
    /// </summary>
    public enum SelectionMode
    {
        None,
        Single,
        Multiple
    }

    /// <summary>
    /// The library's gestures are Tap, DoubleTap and Hold; the stub offers Tap and None instead.
    /// </summary>
    public enum SelectionGesture
    {
        Tap,
        None
    }

    public enum DragStartMode
    {
        None,
        OnHold,
        OnDragIndicator
    }

    public enum ListViewCachingStrategy
    {
        RecycleTemplate,
        CreateNewTemplate
    }

    public enum ScrollToPosition
    {
        MakeVisible,
        Start,
        Center,
        End
    }

    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    public enum ItemType
    {
        Record,
        GroupHeader,
        Header
    }

    public enum DragAction
    {
        Start,
        Dragging,
        Drop
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData, ItemType itemType)
        {
            ItemData = itemData;
            ItemType = itemType;
        }

        public object ItemData { get; }

        public ItemType ItemType { get; }
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }

        public IList<object> RemovedItems { get; }
    }

    public class ItemDraggingEventArgs : EventArgs
    {
        public DragAction Action { get; internal set; }

        public object ItemData { get; internal set; }

        public int OldIndex { get; internal set; }

        public int NewIndex { get; internal set; }

        // Set by a handler to stop the drag (at Start) or the drop.
        public bool Cancel { get; set; }
    }

    public class SwipeStartedEventArgs : EventArgs
    {
        public int ItemIndex { get; internal set; }

        public object ItemData { get; internal set; }

        public bool Cancel { get; set; }
    }

    public class SwipeOffsetChangedEventArgs : EventArgs
    {
        public int ItemIndex { get; internal set; }

        public object ItemData { get; internal set; }

        public double Offset { get; internal set; }
    }

    public class SwipeEndedEventArgs : EventArgs
    {
        public int ItemIndex { get; internal set; }

        public object ItemData { get; internal set; }

        public double SwipeOffset { get; internal set; }

        public double Offset => SwipeOffset;
    }

    public class GroupExpandCollapseChangingEventArgs : EventArgs
    {
        public GroupExpandCollapseChangingEventArgs(object key)
        {
            Key = key;
        }

        // The key of the group about to expand.
        public object Key { get; }

        public bool Cancel { get; set; }
    }

    public class QueryItemSizeEventArgs : EventArgs
    {
        public int ItemIndex { get; internal set; }

        public object ItemData { get; internal set; }

        public ItemType ItemType { get; internal set; }

        public double ItemSize { get; set; }

        public bool Handled { get; set; }
    }
}
