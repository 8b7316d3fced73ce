/*
 * Plain holder of a title string and three set strings, filled field by field or through the
 * four-argument constructor.
 */
using UnityEngine;

public class Award
{
    public string Tit;
    public string Set1;
    public string Set2;
    public string Set3;

    public Award()
    {

    }

    public Award(string Tit, string Set1, string Set2, string Set3)
    {
        this.Tit = Tit;
        this.Set1 = Set1;
        this.Set2 = Set2;
        this.Set3 = Set3;
    }
}
