using UnityEngine;

public class Bonus : MonoBehaviour
{
    public Transform charController;
    GameController gameController;
    // Start is called before the first frame update
    void Start()
    {
        gameController = GameController._instance;
    }

    // Update is called once per frame
    void Update()
    {
        // The bonus is picked up within 0.3 units. BonusTriggered is called on every frame the
        // plane stays in range.
        if (Vector2.Distance(transform.position, charController.position) < .3f)
        {
            gameController.BonusTriggered();
        }
    }
}
