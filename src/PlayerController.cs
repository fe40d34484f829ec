/*
 * Moves the player one grid cell at a time from keys, a mouse click or a touch, and pushes any peg
 * it runs into. Start locks the game and drops the player in from y 25; play is unlocked and the
 * level timer started only when DropInParticles runs at the end of that tween. Each move attempt
 * casts a short ray, and a peg in the way is pushed only if its own canMove allows it. GameManager
 * calls BlastOff on victory and BlastOffFX on a non-falling game over.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    private float moveTimer;
    public float moveSpeed = 0.25f;

    public AudioClip[] sfx_playerMove;
    public AudioClip[] sfx_playerCollision;
    public AudioClip[] sfx_playerFall;
    public AudioClip[] sfx_playerLand;
    public AudioClip[] sfx_playerBlastOff;

    private void Awake()
    {
    }

    private void Start()
    {
        GameManager.instance.gameLock = true;

        DropInFX();
    }

    void Update ()
    {
        // Reset by every move attempt in Move; canMove compares it against the cooldown.
        moveTimer += 1 * Time.deltaTime;

        float h = 0, v = 0;

        // With invertMovement off, the axes turn a quarter turn: Vertical drives x and Horizontal
        // drives negative z. With it on, Horizontal drives x and Vertical drives z.
        if (GameManager.instance.invertMovement)
        {
            h = Input.GetAxisRaw("Horizontal");
            v = Input.GetAxisRaw("Vertical");
        }
        else
        {
            h = Input.GetAxisRaw("Vertical");
            v = -Input.GetAxisRaw("Horizontal");
        }

        if (canMove())
        {
            // Keys move the player only when exactly one axis is pressed. A diagonal or no key
            // falls through to the mouse and touch checks.
            if (h != 0 && v == 0)
                Move(h, 0);
            else if (v != 0 && h == 0)
                Move(0, v);
            else if (Input.GetMouseButtonDown(0))
                MouseMove();
            else if (Input.touchCount > 0)
                TouchMove();
        }
    }

    private void Move(float h, float v)
    {
        Vector3 direction = new Vector3(h, 1, v);
        Ray ray = new Ray(transform.position, direction);
        RaycastHit hit;

        if(Physics.Raycast(ray, out hit, 1f))
        {
            // A blocked attempt plays a collision sound, neither counts a move nor animates, and
            // still waits out the cooldown.
            if (DetectCollision(hit, h, v))
            {

                MoveFX();

                GameManager.instance.moves += 1;

                iTween.MoveTo(this.gameObject, moveTo(h, v), moveSpeed);
            }

        }
        else
        {
            MoveFX();

            GameManager.instance.moves += 1; 

            iTween.MoveTo(this.gameObject, moveTo(h, v), moveSpeed);
        }

        moveTimer = 0;
    }

    private bool DetectCollision(RaycastHit hit, float h, float v)
    {
        GameObject col = hit.transform.gameObject;

        if(col.transform.tag == "Peg") {

            PegController peg = col.GetComponent<PegController>();

            // peg.canMove may itself resolve a combo with the peg beyond. It still reports true
            // then, so the push and the player's step go ahead.
            if (peg.canMove(h, v))
            {
                peg.Move(h, v, moveSpeed);

                return true;
            }

            GameManager.instance.audioManager.play(sfx_playerCollision, randomize: true, low: 0.75f, high: 1.25f);

            return false;
        }

        GameManager.instance.audioManager.play(sfx_playerCollision, randomize: true, low: 0.75f, high: 1.25f);

        return false;

    }

    private void MouseMove()
    {

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {

            if(hit.transform.tag != "Player") { 

                // Chooses the dominant world axis toward the clicked point. For an offset of (2,
                // -0.5, 1) the length is about 2.29 and x is larger, so round(0.87) sends Move(1,
                // 0). Equal x and z offsets produce no move.
                Vector3 targetLoc = hit.point - transform.position;

                Vector3 targetDir = targetLoc.normalized;

                if (Mathf.Abs(targetLoc.x) > Mathf.Abs(targetLoc.z))
                    Move(Mathf.Round(targetDir.x), 0);
                else if (Mathf.Abs(targetLoc.x) < Mathf.Abs(targetLoc.z))
                    Move(0, Mathf.Round(targetDir.z));
            }
        }
    }

    private void TouchMove()
    {

        Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {

            // Uses the same axis choice as MouseMove, but with the first touch. It is checked on
            // every frame a touch is held, so canMove's cooldown sets the repeat rate.
            if (hit.transform.tag != "Player")
            {

                Vector3 targetLoc = hit.point - transform.position;

                Vector3 targetDir = targetLoc.normalized;

                if (Mathf.Abs(targetLoc.x) > Mathf.Abs(targetLoc.z))
                    Move(Mathf.Round(targetDir.x), 0);
                else if (Mathf.Abs(targetLoc.x) < Mathf.Abs(targetLoc.z))
                    Move(0, Mathf.Round(targetDir.z));
            }
        }
    }

    private bool canMove()
    {
        // With moveSpeed 0.25, the next move is allowed 0.325 s after the last attempt, just after
        // the 0.25 s tween ends.
        if (moveTimer > moveSpeed + 0.075f && !GameManager.instance.gameLock)
            return true;

        return false;
    }

    private void DropInFX()
    {
        // MoveFrom starts the player at y 25 and drops it to its placed height after 1.5 s, over
        // 0.6 s, so input stays locked for about 2.1 s after Start.
        iTween.MoveFrom(this.gameObject, iTween.Hash("y", 25,
                                                    "delay", 1.5f,
                                                    "time", 0.6f,
                                                    "easetype", "easeInQuad",
                                                    "onstarttarget", this.gameObject,
                                                    "onstart", "DropInSFX",
                                                    "oncompletetarget", this.gameObject,
                                                    "oncomplete", "DropInParticles"));
    }

    private void DropInSFX()
    {
        GameManager.instance.audioManager.play(sfx_playerFall, randomize: true, low: 0.75f, high: 1.25f);
    }

    public void BlastOff()
    {

        iTween.MoveTo(this.gameObject, iTween.Hash( "y", 25,
                                                    "delay", 1f,
                                                    "time", 0.6f, 
                                                    "easetype", "easeOutQuad",
                                                    "onstarttarget", this.gameObject,
                                                    "onstart", "BlastOffFX"));
    }

    public void BlastOffFX()
    {
        GameManager.instance.audioManager.play(sfx_playerBlastOff, randomize: true, low: 0.75f, high: 1.25f);

        //Instantiate DUST PUFF GFX
        GameObject blastOff = Instantiate(GameManager.instance.particleManager.blastOff, this.transform.position, Quaternion.identity);

        Instantiate(GameManager.instance.particleManager.dropIn, this.transform.position, Quaternion.Euler(-90, 0, 0));

        // Parenting the blast effect makes it follow the rising player. On a non-falling game
        // over, the player is destroyed right after this and takes the effect with it.
        blastOff.transform.SetParent(transform);
    }

    private void DropInParticles()
    {

        // Five dust puffs and no step sound mark the landing.
        MoveFX(5, false);

        GameManager.instance.audioManager.play(sfx_playerLand, randomize: true, low: 0.75f, high: 1.25f);

        Vector3 particlePos = new Vector3(transform.position.x, 0.5f, transform.position.z);

        //Instantiate DUST PUFF GFX
        Instantiate(GameManager.instance.particleManager.dropIn, particlePos, Quaternion.Euler(-90, 0, 0));


        GameManager.instance.gameLock = false;
        GameManager.instance.levelTimer = true;
    }

    private void MoveFX(int amount = 1, bool sound = true)
    {

        if (sound) {

            GameManager.instance.audioManager.play(sfx_playerMove, randomize: false, low: 0.75f, high: 1.25f);
        }
        

        for (int i = 0; i < amount; i++)
        {
            Vector3 particlePos = new Vector3(transform.position.x, 0.2f, transform.position.z);

            //Instantiate DUST PUFF GFX
            Instantiate(GameManager.instance.particleManager.smokePuff, particlePos, Quaternion.identity);
        }
    }


    private Vector3 moveTo(float h, float v)
    {
        return new Vector3(Mathf.Ceil(transform.position.x + Mathf.Ceil(h)), 1, Mathf.Ceil(transform.position.z + Mathf.Ceil(v)));
    }
}
