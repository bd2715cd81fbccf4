/*
 * Marker attribute recognised by name on native callback methods; the constructor takes a Type
 * argument and does not store it.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute {

	public MonoPInvokeCallbackAttribute(Type type)
	{
	}
}
