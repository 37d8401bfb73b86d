/*
 * Drives the visible man from MainSceneManager on each unpaused frame. Spray emission is power ×
 * 1500, animation speed is 0.5 + power × Fatigue × 20 (4.5 at power 1 and Fatigue 0.2), and the
 * height eases toward ManPosY. Pausing freezes the animator.
 */
using UnityEngine;

public class ManManager : MonoBehaviour {
    public Animator animator;
    public ParticleSystem Spray;
    // Use this for initialization
    void Start ()
    {
        animator = transform.FindDeep("ManMesh").GetComponent<Animator>();
        Spray = GameObject.Find("Spray").GetComponent<ParticleSystem>();
        
    }

    // Update is called once per frame
    void Update()
    {
        float Y;
        if (Root.Ins.Pouse)
        {
            animator.speed = 0;
            return;
        }
        
        Spray.emissionRate = MainSceneManager.Ins.power * 1500;

        animator.speed = 0.5f + MainSceneManager.Ins.power * MainSceneManager.Ins.Fatigue * 20;
        // A factor of deltaTime × 3 closes about 5% of the gap per frame at 60 fps.
        Y = Mathf.Lerp(transform.position.y, MainSceneManager.Ins.ManPosY, Time.deltaTime * 3);
        transform.SetPositionY(Y);


    }
}
