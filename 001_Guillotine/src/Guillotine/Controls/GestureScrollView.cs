/*
 * A ScrollView that raises SwipeLeft or SwipeRight only when outside code calls OnSwipeLeft or
 * OnSwipeRight, since it detects no gestures itself.
 */
using Xamarin.Forms;

namespace Guillotine.Controls
{
	public class GestureScrollView : ScrollView
    {
        #region SwipeLeftEvent
        public event System.EventHandler SwipeLeft;

        public void OnSwipeLeft()
        {
            // Handlers receive null event args, so they should not read them.
            SwipeLeft?.Invoke(this, null);
        }
        #endregion
        #region SwipeRightEvent
        public event System.EventHandler SwipeRight;

        public void OnSwipeRight()
        {
            SwipeRight?.Invoke(this, null);
        }
        #endregion
    }
}
