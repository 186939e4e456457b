/*
 * Fades in a group of images together. Start collects the Images on this object and its children.
 * Fade starts a coroutine that sets all their alphas each frame, rising from 0 by speed per
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeUIScript : MonoBehaviour {
	public bool animCall = false;
	public float speed = 2f;
	List<Image> images = new List<Image>();
    void Start()
    {
        images = new List<Image>(gameObject.GetComponentsInChildren<Image>());
        images.Add(gameObject.GetComponent<Image>());
    }

    public void Fade()
    {
        StartCoroutine("Animate");
    }


    IEnumerator Animate()
    {
        float alpha = 0;
        while (alpha < 1)
        {
            foreach (Image i in images)
            {
                Color c = i.color;
                c.a = alpha;
                i.color = c;
            }

            // At speed 2 the fade lasts about half a second. The last alpha written is below 1,
            // because the loop exits right after the increment passes 1.
            alpha += Time.deltaTime * speed;
            yield return null;
        }
    }
}
