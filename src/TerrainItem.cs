/*
 * Gives each collidable scene object its reaction to being hit by the dinosaur. OnHit raises the
 * static OnTerrainItemHit event once per item, hides any story-mode target marker, and plays a
 * sound chosen by item type. Unless visual quality is Low, it also plays a particle effect chosen
 * by type. It then runs the per-type reaction and schedules the object's destruction. Particle
 * prefabs come from Resources through a static cache keyed by name. ActivatePhysics and
 * DeactivatePhysics switch the Rigidbody between simulated and kinematic; the second polls until
 * the body nearly stops.
 */
using UnityEngine;

// This enum contains every collidable in the game, whether it could be an target or obsatcle.
public enum TerrainItemType
{
    BillBoard,
    MetalFence,
    BrickWall,
    Box,
    WoodFence,
    Tree,
    Mushrooms,
    SignBoard,
    StreetLight,
    TrashCan,
    Container,
    Pipe,
    Grill,
    CargoPack,
    RoadBarrier,
    MailBox,
    Hydrant,
    GarbageCan,
    Tire,
    WoodPallet,
    PowerBox,
    PowerPole,

    Truck,
    Car,
    Plane,

    GasCan,
    GasTank,

    Person,
    Soldier
}

namespace RALSALIO
{
    // This class has all the logic to play a obstacle/object.
    [RequireComponent(typeof(Rigidbody))]
    public class TerrainItem : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Names the Resources prefab used as the target marker. The spawned child also gets this
        /// name, so OnHit can find it.
        /// </summary>
        private const string SAVE_POINT_PARTICLE_SYSTEM_NAME = "M_3D_Savepoint_01";
        /// <summary>
        /// Static, so every item shares one prefab cache; each Awake replaces it with an empty
        /// dictionary, so entries last only until the next item wakes.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, Transform> particleSystemsMap;
        
        private Rigidbody mRigidbody;
        public TerrainItemType itemType;
        /// <summary>
        /// Set after the first handled hit, so repeated collisions don't raise the event, count a
        /// target or schedule destruction twice.
        /// </summary>
        private bool isHitConsumed = false;

        #endregion

        #region Public Events

        // Delegate used in TargetsController for hit/remove this item on collsion.
        public static event System.Action<TerrainItem> OnTerrainItemHit;

        #endregion

        #region Private Functions

        private void Awake()
        {
            mRigidbody = GetComponent<Rigidbody>();
            particleSystemsMap = new System.Collections.Generic.Dictionary<string, Transform>();

            // If it is story mode with the objects to be hit, start a save point particle system.
            if (Singleton<LevelController>.Instance.CurrentMode == ModeType.StoryMode && itemType == Singleton<LevelController>.Instance.CurrentLevel.itemType)
            {
                // Only items whose type matches the level's target type get the marker, e.g. every
                // Box when the level asks for boxes.
                Transform savePtParticleSystem     = GetParticleSystemByName(SAVE_POINT_PARTICLE_SYSTEM_NAME);
                Transform savePointParticleSystems = Instantiate (savePtParticleSystem, transform);
                savePointParticleSystems.localScale    = Vector3.one;
                savePointParticleSystems.localPosition = Vector3.zero;
                // Instantiate names the copy with a "(Clone)" suffix, and renaming it lets the
                // FindChild lookup in OnHit match the constant.
                savePointParticleSystems.name          = SAVE_POINT_PARTICLE_SYSTEM_NAME;
            }
        }

        #endregion

        #region Public Functions

        // Called when dinosaur collides with an object to destroy it.
        public void OnHit()
        {
            // With no subscriber to OnTerrainItemHit the whole hit is ignored: no sound, effect or
            // destruction, and isHitConsumed stays false.
            if (OnTerrainItemHit != null && !isHitConsumed)
            {
                OnTerrainItemHit(this);
                isHitConsumed = true;

                // FindChild searches the direct children by name, which matches the renamed marker
                // spawned in Awake.
                Transform savePointParticleSystems = transform.FindChild(SAVE_POINT_PARTICLE_SYSTEM_NAME);

                // If their is save point particle system, disable it.
                if(savePointParticleSystems)
                {
                    savePointParticleSystems.gameObject.SetActive(false);
                }

                // Play sound effect for this object.
                PlaySoundEffect();

                // Play particle system for this object.
                if (SettingsDialogue.getSavedVisualQuality() != Visual_Quality.Low)
                {
                    PlayParticleSystem();
                }

                // If it is the gas can or tank then explode.
                if (itemType == TerrainItemType.GasCan|| itemType == TerrainItemType.GasTank)
                {
                    if (SettingsDialogue.getSavedVisualQuality() != Visual_Quality.Low)
                    {
                        // BroadcastMessage calls Explode on every component of this object and its
                        // children that defines it.
                        BroadcastMessage("Explode");
                    }

                    // The object is hidden at once, before the delayed Destroy below runs.
                    gameObject.SetActive(false);
                }
                // If it is a truck or car which is moving, stop its movement.
                else if (itemType == TerrainItemType.Truck || itemType == TerrainItemType.Car)
                {
                    // Only vehicles driven along a spline have a splineMove, so parked vehicles
                    // skip this.
                    if (GetComponent<SWS.splineMove>() != null)
                    {
                        GetComponent<SWS.splineMove>().Stop();
                        GetComponent<SWS.splineMove>().enabled = false;
                    }
                }
                // If it is a person, make him die.
                else if (itemType == TerrainItemType.Person)
                {
                    // Expects a Person component on this object; the soldier branch likewise
                    // expects an Enemy component.
                    GetComponent<Person>().OnHitByDinosaur();
                }
                // If it is a soldier, make him die.
                else if (itemType == TerrainItemType.Soldier)
                {
                    GetComponent<Enemy>().OnHitByDinosaur();
                }

                // Removal delay by quality: Low 2 s, Medium 5 s, any other level 10 s; people and
                // soldiers are always removed after 1 s.
                float deathTime = 5f;

                if(SettingsDialogue.getSavedVisualQuality() ==  Visual_Quality.Low)
                {
                    deathTime = 2f;
                }
                else if(SettingsDialogue.getSavedVisualQuality() !=  Visual_Quality.Medium)
                {
                    deathTime = 10f;
                }

                if(itemType ==  TerrainItemType.Person || itemType ==  TerrainItemType.Soldier)
                {
                    deathTime = 1f;
                }

                // The delay lets sound, physics and effects play out before the object is removed.
                Destroy(gameObject, deathTime);
            }
        }

        #endregion

        #region Helper Functions

        // Play the particle system according to quality of game.
        void PlayParticleSystem()
        {
            // Only four groups of types get an effect. For every other type the name stays null
            // and nothing spawns.
            string particleSystemName = null;
            if (itemType == TerrainItemType.GasCan || itemType == TerrainItemType.GasTank)
            {
                particleSystemName = "M_3D_FireMagic_03";

            }
            else if (itemType == TerrainItemType.Hydrant)
            {
                particleSystemName = "M_3D_WaterMagic_01";
            }
            else if (itemType == TerrainItemType.PowerBox || itemType == TerrainItemType.PowerPole || itemType == TerrainItemType.StreetLight)
            {
                particleSystemName = "M_3D_LightHit_01";
            }
            else if (itemType == TerrainItemType.Person   || itemType == TerrainItemType.Soldier)
            {
                particleSystemName = "Blood Hit";
            }

            if (particleSystemName != null)
            {
                Transform particleSystem     = GetParticleSystemByName(particleSystemName);
                // Spawned at the item's world position with the prefab's own rotation and no
                // parent, so it outlives the item, and it is removed after 5 seconds.
                Transform spawnedParticleSystem = Instantiate(particleSystem, transform.position, particleSystem.rotation);
                Destroy(spawnedParticleSystem.gameObject, 5f);
            }
        }

        // Return the particle system instance by name from resources folder.
        Transform GetParticleSystemByName(string particleSystemName)
        {
            Transform particleSystemInstance = null;

            if(particleSystemsMap.ContainsKey(particleSystemName))
            {
                particleSystemInstance = particleSystemsMap[particleSystemName];
            }
            else
            {
                // Loads from a ParticleSystems folder under Resources. A missing prefab is stored
                // as null too, so it isn't looked up again.
                particleSystemInstance = Resources.Load<Transform>("ParticleSystems/" + particleSystemName);
                particleSystemsMap.Add(particleSystemName, particleSystemInstance);
            }

            return particleSystemInstance;
        }

        // Plays sound effect by object type.
        void PlaySoundEffect()
        {
            SoundController soundController = Singleton<SoundController>.Instance;
            // Types that no branch matches keep a null clip and play nothing: PowerBox, Plane,
            // Soldier, and vehicles without a splineMove.
            AudioClip clip                  = null;

            if (itemType == TerrainItemType.GasCan || itemType == TerrainItemType.GasTank)
            {
                clip = soundController.clips.ExplosionClip;
            }
            else if (itemType == TerrainItemType.Truck || itemType == TerrainItemType.Car)
            {
                if (GetComponent<SWS.splineMove>() != null)
                {
                    // Only moving vehicles, those with a splineMove, make a sound when hit.
                    clip = soundController.clips.MetalHitClip1;
                }
            }
            else if (itemType == TerrainItemType.SignBoard || itemType == TerrainItemType.StreetLight)
            {
                clip = soundController.clips.MetalHitClip2;
            }
            else if (itemType == TerrainItemType.PowerPole || itemType == TerrainItemType.BillBoard|| itemType == TerrainItemType.MetalFence)
            {
                clip = soundController.clips.MetalHitClip2;
            }
            else if (itemType == TerrainItemType.TrashCan || itemType == TerrainItemType.Container || itemType == TerrainItemType.Pipe || itemType == TerrainItemType.Grill)
            {
                clip = soundController.clips.ContainerHitClip;
            }
            else if (itemType == TerrainItemType.Hydrant)
            {
                clip = soundController.clips.WaterHitClip;
            }
            else if (itemType == TerrainItemType.Mushrooms || itemType == TerrainItemType.Tire || itemType == TerrainItemType.WoodPallet )
            {
                clip = soundController.clips.CrushedClip;
            }
            else if (itemType == TerrainItemType.CargoPack || itemType == TerrainItemType.Box || itemType == TerrainItemType.GarbageCan)
            {
                clip = soundController.clips.BoxHitClip;
            }
            else if (itemType == TerrainItemType.BrickWall || itemType == TerrainItemType.Tree || itemType == TerrainItemType.RoadBarrier)
            {
                clip = soundController.clips.BrickWallHitClip;
            }
            else if (itemType == TerrainItemType.WoodFence || itemType == TerrainItemType.MailBox)
            {
                clip = soundController.clips.WallHitClip;
            }
            else if (itemType == TerrainItemType.Person)
            {
                clip = soundController.clips.ScreamSoundClip;
            }

            // Unity's bool conversion also treats a clip left unassigned in the inspector as
            // absent.
            if (clip)
            {
                soundController.PlayFX(clip);
            }
        }

        // Activates object's physics on collsion with trigger collider.
        public void ActivatePhysics()
        {
            // People are excluded, so their rigidbody keeps whatever kinematic setting it has.
            if (itemType != TerrainItemType.Person)
            {
                // Turning off isKinematic hands the body to the physics engine, so the collision
                // can push it.
                mRigidbody.isKinematic = false;
            }
        }

        // Deactivates object's physics after some time of collsion with dinosaur.
        public void DeactivatePhysics()
        {
            if (itemType != TerrainItemType.Person)
            {
                // Cancelling first keeps repeated calls from stacking several schedulers.
                CancelInvoke("DeactivatePhysicsScheduler");
                // Polls about 30 times a second, starting with no delay.
                InvokeRepeating("DeactivatePhysicsScheduler", 0, 1f / 30f);
            }
        }

        // Decative physics on time to time.
        void DeactivatePhysicsScheduler()
        {
            var rbVel = mRigidbody.velocity;
            if (rbVel.magnitude >= 0)
            {
                // Below 0.5 units per second the item counts as settled: it is made kinematic
                // again and polling stops. A faster body is checked again on the next tick.
                if (rbVel.magnitude < 0.5f)
                {
                    mRigidbody.isKinematic = true;
                    CancelInvoke("DeactivatePhysicsScheduler");
                }
            }
        }

        #endregion
    }
}
