// Stand-in for NGUI's UIDragObject: only its drag-effect enum is used.
using UnityEngine;

public class UIDragObject : MonoBehaviour
{
	public enum DragEffect { None, Momentum, MomentumAndSpring }
}
