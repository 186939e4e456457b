/*
 * Destroys its GameObject once the accumulated frame time exceeds selfDestructTime seconds, or at
 * once when the component is disabled.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour 
{
    private float selfDestructTimer;
    public float selfDestructTime = 1.0f;

    private void Update()
    {
        this.selfDestructTimer += Time.deltaTime;

        if (this.selfDestructTimer > this.selfDestructTime)
        {
            GameObject.Destroy(this.gameObject);
        }
    }

    private void OnDisable() 
	{
        GameObject.Destroy(this.gameObject);
	}

}
