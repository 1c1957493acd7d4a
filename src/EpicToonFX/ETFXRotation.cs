/*
 * Turns the object each frame by rotateVector degrees per second, scaled by frame time, about
 * local axes or world axes per rotateSpace.
 */
using UnityEngine;

namespace EpicToonFX
{
	public class ETFXRotation : MonoBehaviour
	{	
		[Header("Rotate axises by degrees per second")]
	
		public Vector3 rotateVector = Vector3.zero;
		
		public ETFXRotation.spaceEnum rotateSpace;
	
		public enum spaceEnum
		{
			Local,
			World
		};
	
	
	
		void Start()
		{
		}
	
		
		void Update()
		{
			if (rotateSpace == spaceEnum.Local)
			{
				// Multiplying by deltaTime makes the speed independent of frame rate.
				transform.Rotate(rotateVector * Time.deltaTime);
			}
			if (rotateSpace == spaceEnum.World)
			{
				transform.Rotate(rotateVector * Time.deltaTime, Space.World);
			}
		}
	}
}
