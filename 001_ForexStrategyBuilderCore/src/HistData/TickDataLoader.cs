/*
 * Loads tick data for an already loaded bar data set on a BackgroundWorker and raises
 * TickDataLoaded only when at least one bar received ticks. The ticks come from "<Symbol>0.bin" in
 * the folder of the bar data's path, a sequence of records, each holding a time, a tick total, and
 * a list of prices. Each record is matched to a bar by walking the bar times forward, so records
 * are expected in ascending time order. A failure during loading is written to the console and
 * produces no event.
 */
using ForexStrategyBuilder.Core.Entities;
using ForexStrategyBuilder.Core.Events;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;

namespace ForexStrategyBuilder.Core.HistData
{
	public class TickDataLoader : ITickDataLoader
	{
		private readonly IIoHelper ioHelper;

		private EventHandler<TickFileLoadedEventArgs> tickDataLoaded;

		public event EventHandler<TickFileLoadedEventArgs> TickDataLoaded
		{
			// Lock-free subscribe: combines and retries with CompareExchange until no other thread
			// replaced the delegate in between.
			add
			{
				EventHandler<TickFileLoadedEventArgs> eventHandler = this.tickDataLoaded;
				EventHandler<TickFileLoadedEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<TickFileLoadedEventArgs> value2 = (EventHandler<TickFileLoadedEventArgs>)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref tickDataLoaded, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler<TickFileLoadedEventArgs> eventHandler = this.tickDataLoaded;
				EventHandler<TickFileLoadedEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<TickFileLoadedEventArgs> value2 = (EventHandler<TickFileLoadedEventArgs>)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref tickDataLoaded, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}

		public TickDataLoader(IIoHelper ioHelper)
		{
			if (ioHelper == null)
			{
				throw new ArgumentNullException("ioHelper");
			}
			this.ioHelper = ioHelper;
		}

		public void LoadTickFile(IDataSet dataSet)
		{
			BackgroundWorker backgroundWorker = new BackgroundWorker();
			backgroundWorker.DoWork += LoadTickFile_DoWork;
			backgroundWorker.RunWorkerCompleted += LoadTickFile_RunWorkerCompleted;
			backgroundWorker.RunWorkerAsync(dataSet);
		}

		private void LoadTickFile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			ITickDataSet tickDataSet = null;
			// Null when DoWork threw, since the catch there leaves Result unset.
			if (e.Result == null)
			{
				return;
			}
			tickDataSet = (ITickDataSet)e.Result;
			if (tickDataSet.IsTickData)
			{
				OnTickDataLoaded(new TickFileLoadedEventArgs(tickDataSet));
			}
		}

		private void LoadTickFile_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				e.Result = LoadTickData((IDataSet)e.Argument);
			}
			catch (Exception value)
			{
				Console.WriteLine(value);
			}
		}

		private ITickDataSet LoadTickData(IDataSet dataSet)
		{
			DataParams dataParams = default(DataParams);
			ITickDataSet tickDataSet = null;
			string path = null;
			string fileName = null;
			string filePath = null;
			FileStream fileStream = null;
			BinaryReader binaryReader = null;
			int bars = 0;
			int bar = 0;
			long totalTicks = 0L;
			long position = 0L;
			long length = 0L;
			int barsWithTicks = 0;
			DateTime time = default(DateTime);
			int barTicks = 0;
			int count = 0;
			double[] ticks = null;
			int i = 0;
			int j = 0;
			dataParams = dataSet.DataParams;
			tickDataSet = new TickDataSet(dataSet.DataId);
			path = Path.GetDirectoryName(dataParams.Path);
			if (string.IsNullOrEmpty(path))
			{
				// Returned with IsTickData false; RunWorkerCompleted then raises no event.
				return tickDataSet;
			}
			fileName = dataParams.Symbol + "0.bin";
			filePath = Path.Combine(path, fileName);
			if (!ioHelper.FileExists(filePath))
			{
				return tickDataSet;
			}
			fileStream = new FileStream(filePath, FileMode.Open);
			binaryReader = new BinaryReader(fileStream);
			bars = dataSet.Bars;
			bar = 0;
			totalTicks = 0L;
			position = 0L;
			length = binaryReader.BaseStream.Length;
			tickDataSet.TickData = new double[bars][];
			while (position < length)
			{
				// Each record is 16 bytes of header (Int64 time, Int32 tick total, Int32 price
				// count) plus 8 bytes per price; e.g. count 3 advances position by 16 + 24 = 40.
				time = DateTime.FromBinary(binaryReader.ReadInt64());
				position += 8;
				barTicks = binaryReader.ReadInt32();
				position += 4;
				count = binaryReader.ReadInt32();
				position += 4;
				ticks = new double[count];
				for (i = 0; i < count; i++)
				{
					ticks[i] = binaryReader.ReadDouble();
				}
				position += count * 8;
				// Advances only while the record is past this bar and not before the next bar's
				// time; bar never moves back, so an out-of-order record lands on a later bar or is
				// dropped.
				for (; bar < bars - 1; bar++)
				{
					if (!(dataSet.Time[bar] < time) || time < dataSet.Time[bar + 1])
					{
						break;
					}
				}
				// An exact bar-time match replaces whatever ticks that bar already had.
				if (time == dataSet.Time[bar])
				{
					tickDataSet.TickData[bar] = ticks;
				}
				else if ((bar < dataSet.Bars - 1 && time > dataSet.Time[bar] && time < dataSet.Time[bar + 1]) || bar == bars - 1)
				{
					// A record inside a bar, or at or after the last bar, starts that bar's list
					// only if the bar is empty and its first price is within 10 points of the
					// bar's open; e.g. Point 0.0001, open 1.2000, first tick 1.2005 gives 0.0005 <
					// 0.001. Otherwise it is appended.
					if (tickDataSet.TickData[bar] == null && Math.Abs(dataSet.Open[bar] - ticks[0]) < 10.0 * dataSet.Properties.Point)
					{
						tickDataSet.TickData[bar] = ticks;
					}
					else
					{
						AppendTicks(tickDataSet, bar, ticks);
					}
				}
				// Counts the record's stored tick total even when the record was matched to no
				// bar.
				totalTicks += barTicks;
			}
			binaryReader.Close();
			fileStream.Close();
			tickDataSet.IsTickData = false;
			barsWithTicks = 0;
			for (j = 0; j < bars; j++)
			{
				if (tickDataSet.TickData[j] != null)
				{
					barsWithTicks++;
				}
			}
			if (barsWithTicks == 0)
			{
				return tickDataSet;
			}
			tickDataSet.Ticks = totalTicks;
			tickDataSet.IsTickData = true;
			return tickDataSet;
		}

		private void AppendTicks(ITickDataSet tickDataSet, int bar, double[] ticks)
		{
			int oldLength = 0;
			int addedLength = 0;
			// Ticks for a bar that has no list yet are discarded here, not stored.
			if (tickDataSet.TickData[bar] != null)
			{
				oldLength = tickDataSet.TickData[bar].Length;
				addedLength = ticks.Length;
				Array.Resize(ref tickDataSet.TickData[bar], oldLength + addedLength);
				Array.Copy(ticks, 0, tickDataSet.TickData[bar], oldLength, addedLength);
			}
		}

		protected virtual void OnTickDataLoaded(TickFileLoadedEventArgs e)
		{
			EventHandler<TickFileLoadedEventArgs> eventHandler = null;
			// Copied to a local so a concurrent unsubscribe between the null check and the call
			// cannot cause a null invocation.
			eventHandler = tickDataLoaded;
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}
	}
}
