/*
 * Forwards particle collisions to the parent object; when the fade animation runs in reverse, it
 * restarts the loading transition from the beginning and destroys this object.
 */
using UnityEngine;

public class SendCollisionToParent : MonoBehaviour {

   void OnParticleCollision(GameObject other)
   {
      transform.parent.SendMessage("OnParticleCollision", other);

   }

   void killStuff()
   {
      if (animation["FadeStuff"].speed < 0f)
      {
         GameObject.Find("quadLoading").animation["transition"].speed = 1f;
         GameObject.Find("quadLoading").animation["transition"].normalizedTime = 0;
         GameObject.Find("quadLoading").animation.Play("transition");
         Destroy(gameObject);
      }
      
   }
}
