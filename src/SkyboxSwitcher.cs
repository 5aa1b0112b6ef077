/*
 * Picks a sky setup at start and applies it to the scene's render settings: the skybox material,
 * one matching light, the fog color and the ambient color, all chosen by the same index
 * m_CurrentSkyBox. Start fills the fog and ambient tables and then calls SwitchSkyBox.
 * MoveToNextSkyBox shifts the index with wraparound but does not apply it.
 */
using UnityEngine;

namespace RALSALIO
{
        public class SkyboxSwitcher : MonoBehaviour
        {
                //be sure to add the lights in the order of the skyboxes
                public Light[] m_LightList;
                /// <summary>
                /// This array is indexed in parallel with m_LightList and the two color tables.
                /// </summary>
                public Material[] m_SkyboxList;

                /// <summary>
                /// Each table has four entries, built in Start. SwitchSkyBox falls back to white
                /// for an index beyond them.
                /// </summary>
                Color[] FogColorList;
                Color[] AmbientLightList;

                public int m_CurrentSkyBox;

                void Start()
                {
                        FogColorList = new Color[4];
                        FogColorList[0] = new Color(30.0f / 255.0f, 50.0f / 255.0f, 100.0f / 255.0f, 1);
                        FogColorList[1] = new Color(20.0f / 255.0f, 40.0f / 255.0f, 100.0f / 255.0f, 1);
                        FogColorList[2] = new Color(110.0f / 255.0f, 180.0f / 255.0f, 1.0f, 1);
                        FogColorList[3] = new Color(90.0f / 255.0f, 210.0f / 255.0f, 1.0f, 1);

                        AmbientLightList = new Color[4];
                        AmbientLightList[0] = new Color(35.0f / 255.0f, 35.0f / 255.0f, 35.0f / 255.0f, 1);
                        AmbientLightList[1] = new Color(35.0f / 255.0f, 35.0f / 255.0f, 35.0f / 255.0f, 1);
                        AmbientLightList[2] = new Color(160.0f / 255.0f, 180.0f / 255.0f, 180.0f / 255.0f, 1);
                        AmbientLightList[3] = new Color(180.0f / 255.0f, 180.0f / 255.0f, 180.0f / 255.0f, 1);

                        // Range with ints excludes the maximum, so this gives 2 or 3, which
                        // selects between the last two of the four color entries.
                        m_CurrentSkyBox = Random.Range(0, 2) + 2;
                        SwitchSkyBox();
                }

                /// <summary>
                /// The index wraps to the opposite end: with four skyboxes, 3 + 1 becomes 0 and 0 -
                /// 1 becomes 3.
                /// </summary>
                void MoveToNextSkyBox(int DiffNum)
                {
                        m_CurrentSkyBox += DiffNum;

                        //move into the new index
                        if (m_CurrentSkyBox < 0)
                        {
                                m_CurrentSkyBox = m_SkyboxList.Length - 1;
                        }
                        if (m_CurrentSkyBox >= m_SkyboxList.Length)
                        {
                                m_CurrentSkyBox = 0;
                        }
                }

                void SwitchSkyBox()
                {
                        //switch the skybox image
                        RenderSettings.skybox = m_SkyboxList[m_CurrentSkyBox];

                        //only show the current sky box's corresponding light
                        for (int i = 0; i < m_LightList.Length; i++)
                        {
                                // Exactly one light is active when the index falls within
                                // m_LightList. Otherwise all lights are turned off.
                                if (i == m_CurrentSkyBox)
                                {
                                        m_LightList[i].gameObject.SetActive(true);
                                }
                                else
                                {
                                        m_LightList[i].gameObject.SetActive(false);
                                }
                        }

                        // update the fog color
                        RenderSettings.fog = true;
                        // The index is checked because m_SkyboxList may hold more entries than the
                        // four fog colors.
                        if (m_CurrentSkyBox >= 0 && m_CurrentSkyBox < FogColorList.Length)
                        {
                                RenderSettings.fogColor = FogColorList[m_CurrentSkyBox];
                        }
                        else
                        {
                                RenderSettings.fogColor = Color.white;
                        }

                        //update the ambient light
                        if (m_CurrentSkyBox >= 0 && m_CurrentSkyBox < AmbientLightList.Length)
                        {
                                RenderSettings.ambientLight = AmbientLightList[m_CurrentSkyBox];
                        }
                        else
                        {
                                RenderSettings.ambientLight = Color.white;
                        }
                }
        }
}
