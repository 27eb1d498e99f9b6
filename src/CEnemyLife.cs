/*
 * Holds per-enemy numbers that other components read, such as hit points, shots per volley, score,
 * speed, shot distance and volley pause. Its tint methods briefly recolor the renderer, and
 * coroutines then restore the starting color.
 */
using UnityEngine;
using System.Collections;

public class CEnemyLife : MonoBehaviour {
    public int Life = 1;
    public int Ap = 1;
    public int score = 100;
    public int Imageid ;
    public float speed = 0.5f ;
    public float ShootDist = 0.8f; 
    public float IntervalMax = 3f ;

    private Color orgcolor;
    private Color deadcolor;
    private Color eatcolor;

    void Start() {
        // For the object named Tank5(Clone) the colors are never read from the sprite and stay at
        // Color's all-zero default, so every tint call applies that.
        if (gameObject.name != "Tank5(Clone)")
        {
            orgcolor = GetComponent<SpriteRenderer>().color;
            // Both tints keep the original red and use alpha 0.5: orgcolor (1, 0.8, 0.6, 1) gives
            // deadcolor (1, 0, 0, 0.5) and eatcolor (1, 0.8, 0, 0.5).
            deadcolor = new Color(orgcolor.r, 0f, 0f, 0.5f);
            eatcolor = new Color(orgcolor.r, orgcolor.g, 0f, 0.5f);
        }
    }

    public void SetDeadColor() {
        renderer.material.color = deadcolor;
    }

    public void AttackColor() {

        renderer.material.color = deadcolor ;

        StartCoroutine(DoColor());
    
    }

    public void EatColor()
    {
        renderer.material.color = eatcolor;
        StartCoroutine(DoEatColor());
    }

    IEnumerator DoColor() {
        yield return new WaitForSeconds(0.1f);
        renderer.material.color = orgcolor ;
    }

    IEnumerator DoEatColor() {
        yield return new WaitForSeconds(0.15f);
        renderer.material.color = orgcolor;
    
    }

}
