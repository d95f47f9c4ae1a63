/*
 * On Awake, caches the Rigidbody2D and clones stats into runtimeStats, so each player works on its
 * own copy.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [Header("Stats")]
    public EntityCore stats;
    public EntityCore runtimeStats;

    public Animator topPart;
    public Animator bottomPart;

    public Rigidbody2D rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        runtimeStats = Instantiate(stats);
    }
}
