/*
 * Static string constants: two key names and a fixed pool of display names.
 */
using UnityEngine;

/// <summary>
/// constant class.
/// </summary>
public static class Const
{
    //plafabData keys
    //constatnt keyvalue
    public static string imgUrlKey = "ImageUrl";
    public static string outOffFocus = "OutOffFocus";
    /// <summary>
    /// Holds 36 names, so any index from 0 to 35 selects one; several are plain Guest names with
    /// digits.
    /// </summary>
    public static string[] BotNames = new string[] {"Guest0123","Rosario","Guest3210" ,"Raiden",
    "Guest7895","Krish","Marcus","Guest5469","Homero","Martina","Guest4521","Raj",
    "Jacob","Guest8546","Giuliana","Chandra","Guset5489","Suresh","Guest5417",
    "Lara","Jonathan","Gabriel","Guest7845","Lorenzo","Midna","Guest1568",
    "adrian","Cortez","Guest9874","Rayne","karina","Guest2564","Guest1679","Guest3987",
    "Vanessa","Guest3256"};
}
