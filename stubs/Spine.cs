// Stand-in for the Spine runtime (a renderer): SkeletonAnimation keeps a skeleton whose facing
// and slot attachments are set by the scripts. Also the TMPro namespace that Mission.cs imports.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		public bool flipX;
		readonly Dictionary<string, string> attachments = new Dictionary<string, string>();
		public void SetAttachment(string slotName, string attachmentName) { attachments[slotName] = attachmentName; }
		public string GetAttachment(string slotName) { return attachments.TryGetValue(slotName, out var a) ? a : null; }
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		[NonSerialized] public Skeleton skeleton = new Skeleton();
	}
}

namespace TMPro { internal static class NamespaceMarker { } }
