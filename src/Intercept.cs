using UnityEngine;

//Helpers for determining intercepts
public class Intercept {
    public static Vector3 FirstOrderIntercept(Vector3 shooterPosition, Vector3 shooterVelocity, float shotSpeed, Vector3 targetPosition, Vector3 targetVelocity) {
	    Vector3 targetRelativePosition = targetPosition - shooterPosition;
	    Vector3 targetRelativeVelocity = targetVelocity - shooterVelocity;
	    //Get the time to intercept
	    float t = FirstOrderInterceptTime ( shotSpeed, targetRelativePosition, targetRelativeVelocity );
	    
	    //Aim one time unit ahead of where the target is @ t delta
	    return targetPosition + t * (targetRelativeVelocity);
	}
	
	//First order intercept using relative target position
	public static float FirstOrderInterceptTime (float shotSpeed, Vector3 targetRelativePosition, Vector3 targetRelativeVelocity) {
	   // Solves |P + V t| = s t for the earliest t of 0 or more, with P and V relative to the
	   // shooter.
	   float velocitySquared = targetRelativeVelocity.sqrMagnitude;
	   
	   //Targets of ~zero velocity possible to hit at t = 0
	   if(velocitySquared < 0.001f) {
	      // A nearly still target gets t = 0, so the shot aims at where it is now.
	      return 0f;
	   }
	   
	   float a = velocitySquared - shotSpeed * shotSpeed;
	   
	   //Handle aproximately linear solution
	   if (Mathf.Abs(a) < 0.001f) {
	      // When target speed matches shot speed, the quadratic becomes linear: t = -|P|^2 / (2
	      // P·V).
	      float t = -targetRelativePosition.sqrMagnitude/(2 * Vector3.Dot(targetRelativeVelocity, targetRelativePosition));
	      return Mathf.Max(t, 0f); //Don't want negative time values
	   }
	   
	   float b = 2 * Vector3.Dot(targetRelativeVelocity, targetRelativePosition);
	   float c = targetRelativePosition.sqrMagnitude;
	   float d = b * b - 4 * a * c;
	   if (d > 0) {
	      float t1 = (-b + Mathf.Sqrt(d))/(2 * a);
	      float t2 = (-b - Mathf.Sqrt(d))/(2 * a);
	      if (t1 > 0) {
	         if( t2 > 0) {
	            return Mathf.Min(t1, t2);
	         } else {
	            return t1;
	         }
	      } else {
	         // With t1 at 0 or less, t2 is used if positive, otherwise 0.
	         return Mathf.Max(t2, 0);
	      }
	   }
	   else if (d < 0) {
	      // No real root means it can't be reached; 0 falls back to aiming at where it is now.
	      return 0 ;
	   } else {
	      return Mathf.Max(-b/(2 * a), 0);
	   }
	}
}
