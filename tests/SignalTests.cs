/*
 * Exercises the Signal types of each arity: the order in which listeners run, one-shot listeners
 * firing only once, removal, and delivery of the dispatched arguments.
 */
using System.Collections.Generic;
using Assets.Scripts.Signals;
using Xunit;

public class SignalTests
{
	[Fact]
	public void PersistentListenersRunBeforeOneShotOnesAndOneShotsRunOnce()
	{
		var calls = new List<string>();
		var signal = new Signal<int, string>();
		signal.AddOnce((n, s) => calls.Add("once " + n + s));
		signal.AddListener((n, s) => calls.Add("always " + n + s));

		signal.Dispatch(1, "a");
		signal.Dispatch(2, "b");

		// AddOnce was called first, yet the persistent listener's entry comes first in a dispatch,
		// and the one-shot entry appears only for the first dispatch.
		Assert.Equal(new[] { "always 1a", "once 1a", "always 2b" }, calls);
	}

	[Fact]
	public void RemovedListenerIsNotCalled()
	{
		int calls = 0;
		var signal = new Signal();
		System.Action listener = () => calls++;
		signal.AddListener(listener);
		signal.RemoveListener(listener);

		signal.Dispatch();

		Assert.Equal(0, calls);
	}

	[Fact]
	public void EachArityDeliversItsArguments()
	{
		var got = new List<object>();
		var one = new Signal<int>();
		var three = new Signal<int, int, int>();
		var four = new Signal<int, int, int, int>();
		one.AddOnce(a => got.Add(a));
		three.AddListener((a, b, c) => got.Add(a + b + c));
		four.AddListener((a, b, c, d) => got.Add(a + b + c + d));

		one.Dispatch(1);
		three.Dispatch(1, 2, 3);
		four.Dispatch(1, 2, 3, 4);

		// The one-argument signal yields 1, the three-argument one 1+2+3=6 and the four-argument
		// one 1+2+3+4=10, added in dispatch order.
		Assert.Equal(new object[] { 1, 6, 10 }, got);
	}
}
