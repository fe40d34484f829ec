/*
 * Drives a pushable peg. PlayerController asks canMove before a push, and the peg then tweens its
 * parent one grid step. Running into another peg resolves a combo: matching types both break, with
 * Cone leaving a wall and Cross handing control to the PegSpawner, while mismatched types break
 * and end the game. Each destroyed peg recounts the pegs so GameManager can detect a cleared
 * board.
 */
using UnityEngine;

public class PegController : MonoBehaviour {

    public enum Type
    {
        Cube, Sphere, Cone, Cross
    }

    private AudioSource sfxSource;

    public AudioClip[] sfx_move;
    public AudioClip[] sfx_land;
    public AudioClip[] sfx_goodCombo;
    public AudioClip[] sfx_badCombo;

    private bool moving;
    public Type type;

    private void Awake()
    {
        sfxSource = GetComponent<AudioSource>();
    }

    public void Move(float h, float v, float speed)
    {
        iTween.MoveTo(transform.parent.gameObject, moveTo(h, v), speed);
    }

    private void OnDestroy()
    {
        GameManager.instance.getPegCount();
    }

    public bool canMove(float h, float v)
    {
        // The direction tilts upward by one unit for each unit of travel, and the cast stops at
        // distance 1.
        Vector3 direction = new Vector3(h, 1, v);
        Ray ray = new Ray(transform.position, direction);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 1f))
        {
            // Hitting a peg counts as movable because the combo is resolved right here and both
            // pegs are destroyed. Any other hit blocks the push.
            if (hit.transform.tag == "Peg")
            {
                DetectPegCollision(hit.transform.gameObject);

                return true;
            }

            return false;
        }

        GameManager.instance.audioManager.playFromSource(sfxSource, sfx_move, randomize: false, low: 0.75f, high: 1.25f);
        return true;
            
    }

    private void DetectPegCollision(GameObject col)
    {
        PegController other = col.GetComponent<PegController>();

        // The meshes hide at once, while the objects linger 0.2 s for sound and effects before
        // they are destroyed at the end of this method.
        GetComponent<MeshRenderer>().enabled = false;
        col.GetComponent<MeshRenderer>().enabled = false;

        if(other.type == type)
        {
            // DESTROY THIS AND OTHER
            GameManager.instance.audioManager.playFromSource(sfxSource, sfx_goodCombo, randomize: true, low: 0.75f, high: 1.25f);

            BreakFX(col.transform.position, 1);

            GameManager.instance.elimBonusCount += 1;

            if(other.type == Type.Cone)
            {

                GameObject newWall = GameManager.instance.CreateWall(col.transform.position);

                Instantiate(GameManager.instance.particleManager.dropIn, newWall.transform.position, Quaternion.Euler(-90, 0, 0));

            }

            if(other.type == Type.Cross)
            {
                GameObject spawner = GameObject.FindGameObjectWithTag("PegSpawner");
                PegSpawner pegSpawner = spawner.GetComponent<PegSpawner>();

                spawner.transform.position = other.transform.position;

                pegSpawner.spawnerActive = true;
                pegSpawner.SetPegPreview();

                // Locks player input so PegSpawner's selection loop runs until SpawnPeg unlocks
                // it.
                GameManager.instance.gameLock = true;
            }

        }
        else
        {
            //DESTROY AND GAME OVER

            GameManager.instance.audioManager.playFromSource(sfxSource, sfx_badCombo, randomize: true, low: 0.75f, high: 1.25f); 

            BreakFX(col.transform.position, 3);
            other.BreakFX(col.transform.position, 3);

            GameManager.instance.GameOver(2.0f, false);

        }

        Destroy(col, 0.2f);
        Destroy(transform.parent.gameObject, 0.2f);

        

    }

    public void BreakFX(Vector3 pos, int amount = 1)
    {
        for (int i = 0; i < amount; i++)
        {
            // The enum value indexes pegBreak: Cube 0, Sphere 1, Cone 2, Cross 3.
            int objId = (int)type;

            Instantiate(GameManager.instance.particleManager.pegBreak[objId], pos, Quaternion.identity);
        }
    }

    public void DropInFX()
    {

        GameManager.instance.audioManager.playFromSource(sfxSource, sfx_land, randomize: true, low: 0.75f, high: 1.25f);

        Vector3 particlePos = new Vector3(transform.position.x, 0.5f, transform.position.z);

        //Instantiate DUST PUFF GFX
        Instantiate(GameManager.instance.particleManager.smokePuff, particlePos, Quaternion.Euler(-90, 0, 0));
    }

    private Vector3 moveTo(float h, float v)
    {
        // The target is the next whole cell, and y is held at 1. From x 2 with h -1, the new x is
        // ceil(1) = 1. The peg's own position is used while its parent is the object that moves.
        return new Vector3(Mathf.Ceil(transform.position.x + Mathf.Ceil(h)), 1, Mathf.Ceil(transform.position.z + Mathf.Ceil(v)));
    }
}
