using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace CYNERO.Programming
{
	public class Timer
	{
		public long Nanosecond { get; protected set; }
		public long Millisecond => Nanosecond / 1000000;
		public DateTime StartingTime { get; protected set; }
		public DateTime StartedTime { get; protected set; }
		public DateTime StopTime { get; protected set; }
		public bool IsRun { get; protected set; }
		int runs;
		
		/// <summary>
		/// Interval in TimeSpan ticks of 100 ns each. The default 1 asks for a 100 ns interval.
		/// </summary>
		public long Tick { get; set; } = 1;
		
		public event TickEvent OnTick;

		public void Start()
		{
			Nanosecond = 0;
			IsRun = true;
			StopTime = DateTime.MinValue;
			// Taken before the platform timer is scheduled. StartedTime is taken after it.
			StartingTime = DateTime.Now;
			// Each start is a new run; a callback of an earlier run ends without counting, so a
			// Stop and Start before its next call leave one timer running.
			int run = ++runs;
			
			Device.StartTimer (TimeSpan.FromTicks (Tick), () => {
				if (run != runs) return false;
				// Each callback adds the interval in nanoseconds. With Tick = 10000 (1 ms), each
				// call adds 1,000,000.
				Nanosecond += Tick * 100;
				OnTick?.Invoke (this, Nanosecond);
				// The platform timer repeats only while this returns true, so Stop ends it at the
				// next callback.
				return IsRun;
			});

			StartedTime = DateTime.Now;
		}
		
		public void Stop()
		{
			IsRun = false;
			StopTime = DateTime.Now;
		}
	}
}
