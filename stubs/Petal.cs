// A stand-in for the editor add-on that shows a method as a button in the Unity inspector. Here the
// example's `invoke M` command plays that button.
using System;

namespace petal {

	[AttributeUsage(AttributeTargets.Method)]
	public class ExposeMethod : Attribute {
	}
}
