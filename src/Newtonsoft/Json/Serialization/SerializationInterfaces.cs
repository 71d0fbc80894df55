/*
 * Interfaces for mapping a Type to its contract and for getting or setting a member value on a
 * target, plus a params-array constructor delegate.
 */
using System;

namespace Newtonsoft.Json.Serialization
{
	public interface IContractResolver
	{
		JsonContract ResolveContract(Type type);
	}

	internal interface IMetadataTypeAttribute
	{
		Type MetadataClassType { get; }
	}

	public interface IValueProvider
	{
		void SetValue(object target, object value);
		object GetValue(object target);
	}

	public delegate object ObjectConstructor<T>(params object[] args);
}
