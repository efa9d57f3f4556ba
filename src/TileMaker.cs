/*
 * Fills a lines by rows grid of Tile clones parented to this object. Each clone is laid flat and
 * given a random quarter turn. The grid is built in Awake, or, with delayTiles, once in the first
 * Update after RuinPath2.addTiles becomes true.
 */
using System;
using UnityEngine;

public class TileMaker : MonoBehaviour
{
	public int lines;
	public int rows;
	public int tileSpacing;
	public GameObject Tile;
	Vector3 offset = Vector3.zero;
	public bool delayTiles;
	bool done;

	void Awake()
	{
		if (delayTiles == false)
		{
			for (int i = 0; i < lines; i++)
			{
				for (int f = 0; f < rows; f++)
				{
					offset.x = tileSpacing * i;
					offset.z = tileSpacing * f;
					Tile.transform.position = transform.position + offset;
					// The integer Random.Range(1, 5) yields 1 to 4, giving a y turn of 90, 180,
					// 270 or 360 degrees.
					Tile.transform.rotation = Quaternion.Euler(-90, UnityEngine.Random.Range(1, 5) * 90, 0);
					Instantiate(Tile, transform);
				}
			}
		}
	}

	void Update()
	{
		if (delayTiles == true)
		{
            if (RuinPath2.addTiles == true && !done)
            {
				for (int i = 0; i < lines; i++)
				{
					for (int f = 0; f < rows; f++)
					{
						offset.x = tileSpacing * i;
						offset.z = tileSpacing * f;
						Tile.transform.position = transform.position + offset;
						Tile.transform.rotation = Quaternion.Euler(-90, UnityEngine.Random.Range(1, 5) * 90, 0);
						Instantiate(Tile, transform);
					}
				}
				// Guards against rebuilding the grid on every later frame while addTiles stays
				// true.
				done = true;
			}
		}
	}
}
