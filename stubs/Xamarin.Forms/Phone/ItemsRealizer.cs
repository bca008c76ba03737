// Stand-in for Xamarin.Forms (not served here): realises one item view per item of a list's source and keeps them
// in step with the source's collection changes. Lists (XF's and other stand-ins') use it; the phone shows their items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Xamarin.Forms.Platform.Phone
{
    public sealed partial class RealizedItem
    {
        internal RealizedItem(object item, Element view)
        {
            Item = item;
            View = view;
        }

        public object Item { get; }
        // The view made from the template (for a ListView, its Cell).
        public Element View { get; }
    }

    // A list the phone shows item by item, and on which a user can tap an item.
    public interface IItemsHost
    {
        IReadOnlyList<RealizedItem> RealizedItems { get; }
        void TapItem(object item);
    }

    // A list whose items the user can hold and drop at another index (the phone's "drag").
    public interface IItemsDragHost : IItemsHost
    {
        void DragItem(object item, int newIndex);
    }

    public sealed partial class ItemsRealizer
    {
        readonly Element _owner;
        readonly Func<object, Element> _create;
        readonly Action<Element> _adopt;
        readonly Action<Element> _release;
        List<RealizedItem> _items = new List<RealizedItem>();
        IEnumerable _source;

        // create makes the view for an item (its BindingContext is set here); adopt/release attach and detach it (default: Parent).
        public ItemsRealizer(Element owner, Func<object, Element> create, Action<Element> adopt = null, Action<Element> release = null)
        {
            _owner = owner;
            _create = create;
            _adopt = adopt ?? (v => v.Parent = owner);
            _release = release ?? (v =>
            {
                if (v.Parent == owner)
                    v.Parent = null;
            });
        }

        public IReadOnlyList<RealizedItem> Items => _items;

        public event EventHandler Changed;

        public IEnumerable Source
        {
            get => _source;
            set
            {
                if (_source is INotifyCollectionChanged old)
                    old.CollectionChanged -= OnCollectionChanged;
                _source = value;
                if (_source is INotifyCollectionChanged incc)
                    incc.CollectionChanged += OnCollectionChanged;
                Refresh(true);
            }
        }

        // A reset (e.g. ReplaceRange) makes every item view again, so they show the items' current values.
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var recreate = e.Action == NotifyCollectionChangedAction.Reset;
            if (Internals.MainThreadDispatcher.IsRunning && !Internals.MainThreadDispatcher.IsMainThread)
                Internals.MainThreadDispatcher.Post(() => Refresh(recreate));
            else
                Refresh(recreate);
        }

        // Makes every item view again (e.g. the template changed).
        public void Rebuild() => Refresh(true);

        // Keeps the views of items still there, makes views for new items, drops the others.
        public void Refresh(bool recreate)
        {
            var old = _items;
            var reusable = recreate ? new List<RealizedItem>() : old.ToList();
            var next = new List<RealizedItem>();
            foreach (var item in (_source?.Cast<object>() ?? Enumerable.Empty<object>()).ToList())
            {
                var index = reusable.FindIndex(r => ReferenceEquals(r.Item, item) || (item != null && item.GetType().IsValueType && item.Equals(r.Item)));
                if (index >= 0)
                {
                    next.Add(reusable[index]);
                    reusable.RemoveAt(index);
                    continue;
                }
                var view = _create(item);
                if (view == null)
                    continue;
                view.BindingContext = item;
                next.Add(new RealizedItem(item, view));
            }
            _items = next;
            foreach (var gone in old.Where(o => !next.Contains(o)))
                _release(gone.View);
            foreach (var added in next.Where(n => !old.Contains(n)))
                _adopt(added.View);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public static object CreateFromTemplate(DataTemplate template, object item, BindableObject container)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, container);
            return template?.CreateContent();
        }
    }
}
