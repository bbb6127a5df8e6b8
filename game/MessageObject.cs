using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MessageObject : MonoBehaviour
{
    void OnEnable()
    {
        // Every activation starts a fresh 3.5-second countdown.
        StartCoroutine(CloseSelf());
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator CloseSelf()
    {
        // Scaled time, so a zero Time.timeScale keeps the message open.
        yield return new WaitForSeconds(3.5f);
        gameObject.SetActive(false);
    }

}
