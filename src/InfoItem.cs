/*
 * Pairs a display label with the callback run when that entry is chosen.
 */
using UnityEngine;
using UnityEngine.Events;

public class InfoItem
{
	public string name { get; }
	public UnityAction action { get; }

	public InfoItem(string name, UnityAction action)
	{
		this.name = name;
		this.action = action;
	}
}
