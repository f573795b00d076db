/*
 * Applies hit damage to an enemy and handles its death. Each call subtracts Damage while health is
 * positive. The call that brings health to zero or below spawns the death object at the enemy's
 * position, raises GameController's kill count and "killed / target" label, then destroys the
 * enemy.
 */
using UnityEngine;

public class Ai_Damaged : MonoBehaviour {

    public bool Im_Hit;
    public float Damage;
    public float My_Health;

    public GameObject Dead_Dear;

    public void Get_Damage () {
        print(" 1");
        Im_Hit = true;
        // Because Destroy waits until the end of the frame, a second hit in the same frame finds
        // health already at or below zero, so the kill is counted only once.
        if (My_Health > 0)
        {
            print(" 2");
            My_Health -= Damage;
            if (My_Health <= 0)
            {
                print(" 3");
                Dead_Dear.SetActive(true);
                Instantiate(Dead_Dear, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.identity);
                int enemytextvalue = GameController._instance.levelselected+ 1;
                GameController._instance.Enemieskilled++;
                GameController._instance.Enemytextfield.text = GameController._instance.Enemieskilled + " / " + enemytextvalue;
                Destroy(gameObject);
            }
        }
	}

    void Update () {

    }
}
