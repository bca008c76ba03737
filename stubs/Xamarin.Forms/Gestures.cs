// Stand-in for Xamarin.Forms (not served here): gesture recognizers and the user actions that fire them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public interface IGestureRecognizer : System.ComponentModel.INotifyPropertyChanged
    {
    }

    public partial class GestureRecognizer : Element, IGestureRecognizer
    {
    }

    public partial class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        public object Parameter { get; }
    }

    public sealed partial class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapGestureRecognizer), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer), null);
        public static readonly BindableProperty NumberOfTapsRequiredProperty = BindableProperty.Create(nameof(NumberOfTapsRequired), typeof(int), typeof(TapGestureRecognizer), 1);

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public int NumberOfTapsRequired
        {
            get => (int)GetValue(NumberOfTapsRequiredProperty);
            set => SetValue(NumberOfTapsRequiredProperty, value);
        }

        public event EventHandler Tapped;

        public void SendTapped(View sender)
        {
            var command = Command;
            if (command != null && command.CanExecute(CommandParameter))
                command.Execute(CommandParameter);
            Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
        }
    }

    public partial class SwipedEventArgs : EventArgs
    {
        public SwipedEventArgs(object parameter, SwipeDirection direction)
        {
            Parameter = parameter;
            Direction = direction;
        }

        public object Parameter { get; }
        public SwipeDirection Direction { get; }
    }

    public sealed partial class SwipeGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SwipeGestureRecognizer), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SwipeGestureRecognizer), null);
        public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(SwipeDirection), typeof(SwipeGestureRecognizer), default(SwipeDirection));
        public static readonly BindableProperty ThresholdProperty = BindableProperty.Create(nameof(Threshold), typeof(uint), typeof(SwipeGestureRecognizer), 100u);

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public SwipeDirection Direction
        {
            get => (SwipeDirection)GetValue(DirectionProperty);
            set => SetValue(DirectionProperty, value);
        }

        public uint Threshold
        {
            get => (uint)GetValue(ThresholdProperty);
            set => SetValue(ThresholdProperty, value);
        }

        public event EventHandler<SwipedEventArgs> Swiped;

        public void SendSwiped(View sender, SwipeDirection direction)
        {
            if ((Direction & direction) == 0)
                return;
            var command = Command;
            if (command != null && command.CanExecute(CommandParameter))
                command.Execute(CommandParameter);
            Swiped?.Invoke(sender, new SwipedEventArgs(CommandParameter, direction));
        }
    }

    public partial class PanUpdatedEventArgs : EventArgs
    {
        public PanUpdatedEventArgs(GestureStatus type, int gestureId, double totalx, double totaly)
        {
            StatusType = type;
            GestureId = gestureId;
            TotalX = totalx;
            TotalY = totaly;
        }

        public GestureStatus StatusType { get; }
        public int GestureId { get; }
        public double TotalX { get; }
        public double TotalY { get; }
    }

    public partial class DataPackage
    {
        public DataPackagePropertySet Properties { get; } = new DataPackagePropertySet();
        public string Text { get; set; }
        public ImageSource Image { get; set; }
    }

    public partial class DataPackagePropertySet : Dictionary<string, object>
    {
    }

    public partial class DragStartingEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
        public bool Handled { get; set; }
        public DataPackage Data { get; } = new DataPackage();
    }

    public partial class DropEventArgs : EventArgs
    {
        public DropEventArgs(DataPackage data)
        {
            Data = data;
        }

        public DataPackage Data { get; }
        public bool Handled { get; set; }
    }

    public partial class DragEventArgs : EventArgs
    {
        public DragEventArgs(DataPackage data)
        {
            Data = data;
        }

        /// <summary>
        /// Unlike Xamarin.Forms, whose DragEventArgs also carries an AcceptedOperation that a
        /// drag-over handler sets to accept or refuse the drop, this stub's args carry only the
        /// data package.
        /// </summary>
        public DataPackage Data { get; }
    }

}
