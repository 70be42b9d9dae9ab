/*
 * Tracks hit points, capping healing at maxHealth and damage at zero, and calls Kill on a Killable
 * component once health reaches zero.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public int maxHealth = 10;
    public int currentHealth = 10;
    public int fortificationLevel;

    public void Heal(int heal)
    {
        currentHealth = Mathf.Min(maxHealth, currentHealth + heal);
    }
    public void doDamage(int damage, int dmgLevel)
    {
        // Hits whose level is below fortificationLevel are ignored entirely.
        if(dmgLevel>=fortificationLevel)
        {
      		currentHealth = Mathf.Max(0,currentHealth-damage);
      		if(currentHealth==0) // Killing itself when health <=0
      		{
            		Killable killable = GetComponent<Killable>();
            		if(killable!=null)killable.Kill();
      		}
        }
    }
} 
