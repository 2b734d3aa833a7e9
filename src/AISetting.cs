/*
 * Serializable container for one integer Level value.
 */
using System;

[Serializable]
public class AISetting
{
    public int Level;
}
