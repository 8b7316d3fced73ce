/*
 * Returns a string of the given length, with each character picked independently from a fixed
 * letter-and-digit set by one shared System.Random.
 */
using UnityEngine;
using System.Linq;

public class StringUtils  {
    static System.Random random = new System.Random();

    public static string RandomString(int length)
    {
        const string chars = "0123456789ABCDEFGHIJKLMNOPQRSTabcdefghijklmnopqrst";
        return new string(Enumerable.Repeat(chars, length)
          .Select(s => s[random.Next(s.Length)]).ToArray());
    }
}
