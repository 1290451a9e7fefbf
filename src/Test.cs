/*
 * Runs a timing and placement check. It waits two seconds through a nested coroutine, printing
 * times, then loads the coin_test particle prefab from Resources. It places copies at the maximum
 * corner, the minimum corner and the center of this object's 2D collider bounds.
 */
using UnityEngine;
using System.Collections;

public class Test : MonoBehaviour
{
    IEnumerator Start()
    {
        print("Starting " + Time.time);
        // Yielding the started coroutine makes Start wait for WaitAndPrint to finish, so "Done"
        // prints about two seconds after "Starting".
        yield return StartCoroutine(WaitAndPrint(2.0f));
        print("Done " + Time.time);

        Collider2D con = GetComponent<Collider2D>();

        GameObject ob = Resources.Load("Prefabs/particle/coin_test", typeof(GameObject)) as GameObject;
        Instantiate(ob, con.bounds.max, Quaternion.identity);
        Instantiate(ob, con.bounds.min, Quaternion.identity);
        Instantiate(ob, con.bounds.center, Quaternion.identity);
    }

    IEnumerator WaitAndPrint(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        print("WaitAndPrint " + Time.time);
    }

}
