using System;

namespace Valtanix {
	/// <summary>
	/// Names the modules a module needs started before it.
	/// </summary>
	[AttributeUsage (AttributeTargets.Class)]
	public class RequiredModulesAttribute : Attribute {
		public RequiredModulesAttribute (params Type[] modules) {
			Modules = modules;
		}

		public Type[] Modules { get; private set; }
	}
}
