/*
 * Defines an empty Point class with only a parameterless constructor.
 */
using UnityEngine;





public class Point {



    public Point()
    {
      
    }


}
