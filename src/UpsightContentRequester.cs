/*
 * Keeps the most recently awakened instance in a static field.
 */
using UnityEngine;


internal class UpsightContentRequester : MonoBehaviour
{
	private static UpsightContentRequester upsightContentRequester;
	private void Awake()
	{
		upsightContentRequester = this;
	}
	public static void Go(string id)
	{

	}
}
