/*
 * Activates the UserProto object on click.
 */
using UnityEngine;

public class ToProtoButton : MonoBehaviour
{
	public UserProto proto;
	
	void OnClick ()
	{
		proto.ShowOn();
	}
}
