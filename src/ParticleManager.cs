/*
 * Holds the effect prefabs that other scripts spawn. pegBreak is indexed in PegController.Type
 * order.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour {

    public GameObject[] pegBreak;
    public GameObject smokePuff;
    public GameObject dropIn;
    public GameObject spawnPeg;
    public GameObject blastOff;

}
