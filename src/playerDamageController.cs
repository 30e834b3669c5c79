using UnityEngine;

/// <summary>
/// The player's attack hit box: damages enemies it touches, plus the player's damage bonus, and
/// shows the damage as a floating number.
/// </summary>
public class playerDamageController : MonoBehaviour
{
    public int damageAmount;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "enemy" && other.gameObject.GetComponent<enemyHealthManager>() != null)
        {
            int damage = damageAmount + playerStats.pStats.damageBonus;
            other.gameObject.GetComponent<enemyHealthManager>().HurtEnemy(damage);
            GameObject numbers = Instantiate(playerStats.pStats.damageNumbers, other.transform.position, Quaternion.Euler(Vector3.zero));
            numbers.GetComponent<floatingNumbers>().damageNumber = damage;
        }
    }
}
