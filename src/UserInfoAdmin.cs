/*
 * A Unity component whose Start and Update methods are empty.
 */
using UnityEngine;
public class UserInfoAdmin : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
