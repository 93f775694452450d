/*
 * Gives other objects an AddAnalyticsEvent method that currently does nothing when called.
 */
using UnityEngine;

public class GPAnalyticsScript : MonoBehaviour {

	public void AddAnalyticsEvent () 
	{
	}
}
