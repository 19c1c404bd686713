/*
 * Animates a water material each frame by bouncing its texture offset along each axis and,
 * optionally, drifting its alpha toward random values capped at its Awake alpha.
 */
using UnityEngine;

public class MovingWater : MonoBehaviour
{
   public Material SelfMaterial;
   public Vector2  MoveSpeedXY = new Vector2(0.1f, 0.1f);
   public Vector2  PingPongXY = new Vector2(20f, 20f);
   public bool ChangeWaterTransparency = true;
   public int  UpdateWaterTransparencyFrame = 1;
   /// <summary>
   /// Cap for random alpha targets, read in Awake; stays 0 when transparency changes are off.
   /// </summary>
   float       MaxAlpha = 0.0f;

   void Awake()
   {
      if (SelfMaterial)
      {
         if (ChangeWaterTransparency)
         {
            MaxAlpha = SelfMaterial.color.a;
         }
      }
      else Debug.LogWarning("Failed to find a water material for MovingWater!", gameObject);
   }

   void Update()
   {
      if (!SelfMaterial)
      {
         return;
      }

      // PingPong keeps each offset between 0 and PingPongXY times 0.15, so the defaults bounce
      // between 0 and 3.
      Vector2 MovingUV = new Vector2(Mathf.PingPong(Time.time * MoveSpeedXY.x, PingPongXY.x) * 0.15f,
                                     Mathf.PingPong(Time.time * MoveSpeedXY.y, PingPongXY.y) * 0.15f);
      SelfMaterial.mainTextureOffset = new Vector2(MovingUV.x, MovingUV.y);

      if (ChangeWaterTransparency)
      {
         // An interval of 1 or less updates every frame; otherwise only on frames divisible by it.
         if (UpdateWaterTransparencyFrame <= 1
             || Time.frameCount % UpdateWaterTransparencyFrame == 0)
         {
            SelfMaterial.color = new Color(SelfMaterial.color.r,
                                            SelfMaterial.color.g,
                                            SelfMaterial.color.b,
                                            Mathf.Lerp(SelfMaterial.color.a, Random.Range(0f, MaxAlpha), 2*Time.deltaTime));
         }
      }
   }
}
