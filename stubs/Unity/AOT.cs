// Stand-in for the Unity engine's AOT namespace: the host engine is not on this machine.
// MonoPInvokeCallbackAttribute only marks a static method that native code calls back into;
// on .NET it has no effect, as under Unity's Mono runtime.
using System;

namespace AOT
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute()
		{
		}

		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}
}
