/*
 * Moves a platform back and forth along waypoints whose positions are captured in Awake, pausing
 * delay seconds at each one. Subclasses can react to arrivals through ReachedToDestination or
 * override Moving. Game reset points it back at the first waypoint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MovingPlatform : MonoBehaviour {
	
	public PlatformMoveType platformMoveType;
	[SerializeField]
	protected List<Transform> wayPoints = new List<Transform>();
	[SerializeField]
	protected float speed;
	[SerializeField]
	protected float delay;
	
	/// <summary>
	/// World positions copied once from wayPoints; the transforms themselves are dropped after
	/// Awake.
	/// </summary>
	protected List<Vector3> platformWP = new List<Vector3>(); 
	protected Vector3 newPos;
	protected int index;
	protected bool moveBack;
	
	public enum PlatformMoveType
	{
		Lerp, Move
	};

	protected void Awake()
	{
		index = 0;
		if (wayPoints!=null)
		{
			foreach (Transform trans in wayPoints)
			{
				platformWP.Add(trans.transform.position);
			}
		}

		// At least one waypoint is required, since platformWP[0] is read next. With wayPoints
		// null, OnDrawGizmos draws nothing after Awake.
		wayPoints = null;
		newPos = platformWP[index];
		// Children are detached so moving the platform doesn't move them.
		transform.DetachChildren();
	}

	public void Reset()
	{
		index = 0;
		newPos = platformWP[0];
	}

	protected void OnEnable()
	{
		WorldController.OnGameReset += Reset;
		StartCoroutine(Moving());
	}

	protected void OnDisable()
	{
		WorldController.OnGameReset -= Reset;
	}

	protected virtual IEnumerator Moving()
	{
		while(true)
		{
			if(transform.position == newPos)
			{
				// Ping-pong through the list. Example with 3 waypoints: index goes 0, 1, 2, 1, 0,
				// 1 and so on.
				if(index == platformWP.Count-1)
				{
					moveBack = true;
				}
				else if(index == 0)
				{
					moveBack = false;
				}
			
				if(moveBack==false)
				{
					index++;
				}
				else
				{
					index--;
				}
				// Runs after the index has advanced but before newPos is updated.
				ReachedToDestination();
				
				newPos = platformWP[index];
				// The pause comes after arriving and before heading to the next waypoint.
				yield return new WaitForSeconds(delay);
			}
			else
			{
				switch (platformMoveType)
				{
				case PlatformMoveType.Lerp:
					// This runs once per frame, so it steps by the frame time.
					transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime * speed);
					break;
				case PlatformMoveType.Move:
					transform.position = Vector3.MoveTowards(transform.position, newPos, Time.deltaTime * speed);
					break;
				default:
					break;
				}
			}
			yield return null;
		}
	}
	
	protected virtual void ReachedToDestination(){}
	
	protected virtual void OnDrawGizmos()
	{
		if(wayPoints!=null)
		{
			for (int i = 0; i < wayPoints.Count; i++)
			{
				// Lines join consecutive waypoints only, with no closing segment.
				if (i+1 != wayPoints.Count)
				{
					Gizmos.DrawLine(wayPoints[i].position, wayPoints[i+1].position);
				}
			}
		}
	}
}
