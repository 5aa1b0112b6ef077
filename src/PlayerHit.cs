/*
 * Forwards collisions with objects tagged TerrainItem to that object's TerrainItem.OnHit and
 * ignores all other contacts.
 */
using UnityEngine;
using System;


namespace RALSALIO
{
        public class PlayerHit : MonoBehaviour
        {

                void OnCollisionEnter(Collision other)
                {
                        if (other.collider.tag.Equals("TerrainItem"))
                        {
                                other.collider.GetComponent<RALSALIO.TerrainItem>().OnHit();
                        }
                }
        }
}
