using UnityEngine;

namespace RALSALIO
{
    // This class is a serailizeable object which contains all the sound clips.
    [System.Serializable]
    public class SoundClips
    {
        // exposing clips to set into unity inspector

        public AudioClip MenuBackhroundClip;
        /// <summary>
        /// Every field is assigned in the inspector; a clip left empty is null, and TerrainItem
        /// then skips that sound.
        /// </summary>
        public AudioClip ButtonClip;
        public AudioClip GameFailedClip;
        public AudioClip GameSuccessClip;
        public AudioClip GameSceneEnterClip;
        public AudioClip AirplaneClip;
        public AudioClip TrainClip;
        public AudioClip TargetAchievedClip;

        /// <summary>
        /// Moving cars and trucks use MetalHitClip1; sign boards, street lights, power poles,
        /// billboards and metal fences share MetalHitClip2.
        /// </summary>
        public AudioClip MetalHitClip1;
        public AudioClip MetalHitClip2;
        public AudioClip MetalHitClip3;
        public AudioClip BoxHitClip;
        public AudioClip ContainerHitClip;
        public AudioClip WaterHitClip;
        public AudioClip CrushedClip;
        public AudioClip BrickWallHitClip;
        public AudioClip WallHitClip;
        public AudioClip ExplosionClip;
        public AudioClip FireworkClip;
        public AudioClip ScreamSoundClip;
    }
}
