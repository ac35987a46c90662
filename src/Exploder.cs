using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base of PropControl: when a bomb goes off, explode pushes every body within radius away from it.
/// </summary>
public class Exploder : MonoBehaviour
{
    public float radius = 3f;
    public float force = 3f;
    /// <summary>
    /// Started by name from PropControl. The blast pushes every body within radius once, figures
    /// (already knocked back by BlowUp when in the bomb's range) included.
    /// </summary>
    public IEnumerator explode()
    {
        Collider[] hits = Physics.OverlapSphere(this.transform.position,radius);
        List<Rigidbody> pushed = new List<Rigidbody>();
        for(int i=0;i<hits.Length;i++)
        {
            Rigidbody rb = hits[i].attachedRigidbody;
            // The bomb itself is left out, and a body with several colliders is pushed only once.
            if(rb==null||rb.gameObject==this.gameObject||pushed.IndexOf(rb)!=-1)
            {continue;}
            pushed.Add(rb);
            Vector3 dir = rb.transform.position-this.transform.position;
            rb.AddForce(dir.normalized*force,ForceMode.Impulse);
        }
        yield break;
    }
}
