/*
 * Builds a lines by rows grid of Tile clones on the first Update and keeps their list. Whenever
 * tileSpacing changes, including the first frame, when lastSpacing is still 0, the existing tiles
 * are moved to the new spacing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TileMaker2 : MonoBehaviour
{
	public bool tilt;
	public int lines;
	public int rows;
    public float tileSpacing = 79.10f;
	private float lastSpacing;
	public GameObject Tile;
	Vector3 offset = Vector3.zero;
	Vector3 TilePlace;
	List<GameObject> Tiles = new List<GameObject>();
	bool done;

	void Update()
	{
		if(done == false)
        {
			for (int i = 0; i < lines; i++)
			{
				for (int j = 0; j < rows; j++)
				{
					PlaceTile(i, j);
				}
			}
			done = true;
		}
		if (tileSpacing != lastSpacing)
        {
			lastSpacing = tileSpacing;
			RearrangeTiles();
        }
	}

	/// <summary>
	/// Sets the template's rotation as a side effect, so tilt reaches only tiles instantiated
	/// afterwards. RearrangeTiles changes positions only.
	/// </summary>
	Vector3 DeterminePlace(int i, int f)
    {
		if (tilt)
        {
			Tile.transform.rotation = Quaternion.Euler(90, 0, 0);
        }
		else
        {
			Tile.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
		// Columns are spaced 8.5 units wider than rows; at the default 79.1 the x step is 87.6 and
		// the z step is 79.1.
		offset.x = (tileSpacing + 8.5f) * i;
		offset.z = tileSpacing * f;
		TilePlace = transform.position + offset;
		return TilePlace;
	}

	void PlaceTile(int i, int f)
    {
		Tile.transform.position = DeterminePlace(i, f);
		Tiles.Add(Instantiate(Tile, transform));
	}

	void RearrangeTiles()
    {
		if (Tiles.Count > 0)
        {
			// Walks the same i, f order that PlaceTile used, so t maps each list entry back to its
			// cell; any cells beyond the list are skipped.
			int t = 0;
			for (int i = 0; i < lines; i++)
			{
				for (int f = 0; f < rows; f++)
				{
					if (t < Tiles.Count)
                    {
						Tiles[t].transform.position = DeterminePlace(i, f);
						t++;
					}
				}
			}
		}

	}
}
