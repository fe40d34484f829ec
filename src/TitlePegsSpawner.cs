/*
 * Drops random shapes from y = 25 at random x/z positions on a timer for the title background.
 */
using UnityEngine;

public class TitlePegsSpawner : MonoBehaviour {
	public GameObject[] shapes;
	public float wait;
	float timer;

	public int xMin;
    public int xMax;
    public int zMin;
    public int zMax;
	
	void Update () {
        timer += 1 * Time.deltaTime;

        if(timer > wait) {
            SpawnShapes();
            // Reset to zero, so time beyond the threshold is lost.
            timer = 0;
        }
    }

    void SpawnShapes() {
		// The bound is re-rolled each pass, but indices 0 and 1 always pass and 3 never does, so 2
		// or 3 shapes spawn.
		for(int i = 0; i < Random.Range(2, 4); i++) {
			// Integer overload, so xMax is excluded.
			float x = Random.Range(xMin, xMax);
			float z = Random.Range(zMin, zMax);

			Vector3 shapePos = new Vector3(x, 25f, z);
			Instantiate(shapes[Random.Range(0, shapes.Length)], shapePos, Quaternion.identity);
		}
    }
}
