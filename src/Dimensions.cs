/*
 * A plain width and height pair; the default constructor leaves both at zero.
 */
using UnityEngine;

public class Dimensions {
    public int width;
    public int height;

    public Dimensions()
    {

    }
    public Dimensions(int width, int height)
    {
        this.width = width;
        this.height = height;
    }
}
