/*
 * Each frame, zeroes the local Y and Z Euler angles, leaving only rotation about the local X axis.
 */
using UnityEngine;

namespace Assets.Scripts.SWAT
{
	public class KeepYZRotation : MonoBehaviour
	{
		private Transform mTransform;
		Vector3 rotation;
		void Awake()
		{
			mTransform = transform;
		}

		void Update()
		{
			rotation = mTransform.localEulerAngles;
			rotation.y = rotation.z = 0;//每帧强制z,y轴的旋转值为0
			mTransform.localEulerAngles = rotation;
		}
	}
}
