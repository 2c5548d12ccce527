/*
 * Makes the most recently awakened instance, and its allPalettes array, reachable through the
 * static palette field.
 */
using UnityEngine;

public class PaletteMananger : MonoBehaviour
{
	private void Awake()
	{
		PaletteMananger.palette = this;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public static PaletteMananger palette;

	public GameObject[] allPalettes;
}
