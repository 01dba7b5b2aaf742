using System;
using System.Windows.Threading;

namespace ZaldaRo.Dorrira.Config
{
	public class DebounceDispatcher
	{
		private DispatcherTimer timer;
		DateTime timerStarted { get; set; } = DateTime.UtcNow.AddYears(-1);
		public void Debounce(int interval, Action<object> action,
				object param = null,
				DispatcherPriority priority = DispatcherPriority.ApplicationIdle,
				Dispatcher disp = null)
		{
			// kill pending timer and pending ticks
			timer?.Stop();
			timer = null;

			if (disp == null)
				disp = Dispatcher.CurrentDispatcher;

			// timer is recreated for each event and effectively
			// resets the timeout. Action only fires after timeout has fully
			// elapsed without other events firing in between
			timer = new DispatcherTimer(TimeSpan.FromMilliseconds(interval), priority, (s, e) =>
			{
				if (timer == null)
					return;

				timer?.Stop();
				timer = null;
				action.Invoke(param);
			}, disp);

			timer.Start();
		}

		/// <summary>
		/// Throttles an Action (Func with no return value) call.
		/// <seealso>Class DebounceDispatcher</seealso>
		/// </summary>
		/// <remarks>
		/// Method works by always pushing out the actual method invocation
		/// to the Timeout period. If the method is called again during
		/// the timeout period, the original call is discarded in favor of
		/// the new method call. Use Debounce to ensure that potentially
		/// expensive operations like firing database queries don't fire until
		/// some idle time has passed.
		/// </remarks>        
		/// <param name="interval">Timeout in Milliseconds</param>
		/// <param name="action">Action<object> to fire when debounced event fires</param>
		/// <param name="param">optional parameter</param>
		/// <param name="priority">optional priority for the dispatcher</param>
		/// <param name="disp">optional dispatch for threading. Dispatcher.CurrentDispatcher is used by default</param>
		public void Throttle(int interval, Action<object> action,
				object param = null,
				DispatcherPriority priority = DispatcherPriority.ApplicationIdle,
				Dispatcher disp = null)
		{
			// kill pending timer and pending ticks
			timer?.Stop();
			timer = null;

			if (disp == null)
				disp = Dispatcher.CurrentDispatcher;

			var curTime = DateTime.UtcNow;

			// if timeout is not up yet - adjust timeout to fire 
			// with potentially new Action parameters           
			if (curTime.Subtract(timerStarted).TotalMilliseconds < interval)
				interval -= (int)curTime.Subtract(timerStarted).TotalMilliseconds;

			timer = new DispatcherTimer(TimeSpan.FromMilliseconds(interval), priority,
					(s, e) =>
					{
						if (timer == null)
							return;

						timer?.Stop();
						timer = null;
						action.Invoke(param);
					}, disp);

			timer.Start();
			timerStarted = curTime;
		}

	
	}
}
