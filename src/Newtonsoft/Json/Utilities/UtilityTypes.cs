/*
 * Declares delegates for parameterless creation and params-array method calls, and three wrapper
 * interfaces that add to IList or IDictionary an accessor returning the wrapped object as plain
 * object.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
	internal delegate T Creator<T>();

	public delegate object D1();

	internal interface IWrappedCollection : IList, ICollection, IEnumerable
	{
		object UnderlyingCollection { get; }
	}

	internal interface IWrappedDictionary : IDictionary, ICollection, IEnumerable
	{
		object UnderlyingDictionary { get; }
	}

	internal interface IWrappedList : IList, ICollection, IEnumerable
	{
		object UnderlyingList { get; }
	}

	internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
