/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class CheckListCategoryUIScript : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
