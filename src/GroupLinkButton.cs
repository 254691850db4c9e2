/*
 * Calling OpenGroupLink opens a fixed web address via Application.OpenURL; Start and Update do
 * nothing.
 */
using UnityEngine;

public class GroupLinkButton : MonoBehaviour

{

	// Use this for initialization
	void Start ()

	{

	}

	

	// Update is called once per frame

	void Update ()

	{

	}


	public void OpenGroupLink()

	{

		Application.OpenURL("https://jq.qq.com/?_wv=1027&k=GROUP_KEY");

	}

}
