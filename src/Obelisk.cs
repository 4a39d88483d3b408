/*
 * Each frame while its Building reports operational, pulls every gem in the game controller's list
 * toward this object and plays its audio quietly; otherwise the audio is muted.
 */
using UnityEngine;


public class Obelisk : MonoBehaviour
{
    GameController gc;
    public float speed = 1;
    Building building;
    AudioSource source;
    // Start is called before the first frame update
    void Start()
    {
        gc = Utils.GetGameController();
        building = GetComponent<Building>();
        source = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (building.IsOperational())
        {
            source.volume = 0.1f;
            foreach (GameObject gem in gc.gemlist)
            {
                Vector3 direction = transform.position - gem.transform.position;
                // The step scales with the remaining distance, so gems slow as they close in: 10
                // units away at speed 1 with a 0.1 s frame moves 1 unit.
                gem.transform.position = gem.transform.position + direction * speed * Time.deltaTime;
            }
        } else
        {
            source.volume = 0f;
        }
    }
}
