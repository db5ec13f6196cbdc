using UnityEngine;

namespace SoftMasking {
	///
	/// Mask component (interface).
	/// Do not implement, inherit from Mask class instead.
	///
	public interface ISoftMask {
		bool isAlive { get; }
		bool isMaskingEnabled { get; }

		/// <summary>
		/// Takes and returns a Material; ReleaseReplacement accepts the returned one back.
		/// </summary>
		Material GetReplacement(Material original);
		void ReleaseReplacement(Material replacement);
		void UpdateTransformChildren(Transform transform);
	}
}
