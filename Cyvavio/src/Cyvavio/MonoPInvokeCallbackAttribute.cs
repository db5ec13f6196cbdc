/*
 * Method-only attribute; its constructor accepts a type and stores nothing.
 */
using System;

namespace Cyvavio {
	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : System.Attribute {
    public MonoPInvokeCallbackAttribute( Type T ) {}
	}
}
