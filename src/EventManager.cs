/*
 * Singleton that implements Life with a Tick that does nothing.
 */
using UnityEngine;

public class EventManager : SingleInstance<EventManager>, Life
{
	public void Tick(float interval)
	{
		
	}
}
