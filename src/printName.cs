/*
 * Logs the word "names" whenever printNames is invoked.
 */
using UnityEngine;

public class printName : MonoBehaviour {
    void printNames() {
        print("names");
    }
}
