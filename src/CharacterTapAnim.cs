/*
 * On each left click or tap, casts a ray from the main camera against DetectionLayer. If it hits
 * an object that has an Animator, it clears all of that Animator's bool parameters, sets the next
 * one in a cycle and may play the object's AudioSource.
 */
using UnityEngine;

public class CharacterTapAnim : MonoBehaviour {

    private Animator animator;
    public LayerMask DetectionLayer;
    private Ray myray;
    private RaycastHit hit;
    private Ray ray;                     //the ray from the touch
    Camera RaycastCamera;
    int tapIndex;
    /// <summary>
    /// This counter is shared by every tapped object, so the cycle carries on from wherever the
    /// previous tap left it.
    /// </summary>
    int counter=0;
    public int LionCount;
    void Start()
    {
        RaycastCamera = GetComponent<Camera>();             //access the camera data

    }

    void Update()
    {


        if (Input.GetMouseButtonDown(0))
        {
            myray = Camera.main.ScreenPointToRay(Input.mousePosition);

 
      if (Physics.Raycast(myray, out hit, Mathf.Infinity, DetectionLayer) && 
          hit.collider.gameObject.GetComponent<Animator>() != null)
            {
                animator = hit.collider.gameObject.GetComponent<Animator>();
                int index = Random.Range(0, animator.parameterCount);
                AllParameterFalse();
        
                // Wraps the cycle. With three parameters, counter goes 0→1→2→0, so the very first
                // tap sets parameter 1.
                if (counter >= animator.parameterCount-1)
                {
                    counter = 0;
                }
                else { 
                    counter++; }
                animator.SetBool(animator.GetParameter(counter).name, true); //changing parameter based on counter

                // The sound check uses the randomly picked index, not counter.
                if (animator.GetParameter(index).name != "walk" && 
                    hit.collider.gameObject.GetComponent<AudioSource>() != null)
                {
                   


                    hit.collider.gameObject.GetComponent<AudioSource>().Play();
                }
            }




        }

    }

    /// <summary>
    /// Reads hit, so it must run after a successful raycast in Update.
    /// </summary>
    void AllParameterFalse()
    {
        for (int l = 0; l < hit.collider.gameObject.GetComponent<Animator>().parameterCount; l++)
        {
            hit.collider.gameObject.GetComponent<Animator>().SetBool(hit.collider.gameObject.GetComponent<Animator>().GetParameter(l).name, false);
        }
    }
}
