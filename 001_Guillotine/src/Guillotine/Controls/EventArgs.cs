namespace Guillotine.Controls
{
    // Event data that carries one value, such as the new value of a RangeSlider thumb.
    public class EventArgs<T> : System.EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
