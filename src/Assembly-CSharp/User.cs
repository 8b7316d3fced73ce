/*
 * Serializable player profile record used by the friend and leaderboard code. leaderboad.show
 * copies n, d, b, c and k into its username, star, wave, level and id fields, and turns f, g, h
 * and e into the limit, power, spaceship and combat values. LevelItem passes k to the Graph
 * picture request, so k must be a Facebook user id for avatars to load.
 */
using System;

[Serializable]
public class User
{
    public string n;
    public int a;
    public int b;
    public int c;
    public int d;
    public int e;
    public int f;
    public int g;
    public int h;
    public string k;

    public string idCountry;
    public int timeSpan;
    public int pvpPoint;

    public long listSpaceShip;

    public long listCard;

    public int listMiniShip;

    public int vip;

    public string clanName;
    public int clanAvatar;
    public int clanAvatarVip;

    public User()
    {

    }

    /// <summary>
    /// The parameter order places k between d and e, unlike the field order, so positional calls
    /// must follow this list.
    /// </summary>
    public User(string n, int a, int b, int c, int d, string k, int e, int f, int g, int h, string idCountry, int timeSpan, int pvpPoint, long listSpaceShip, long listCard, int listMiniShip, int vip, string clanName, int clanAvatar, int clanAvatarVip)
    {
        this.n = n;
        this.a = a;
        this.b = b;
        this.c = c;
        this.d = d;
        this.k = k;
        this.e = e;
        this.f = f;
        this.g = g;
        this.h = h;
        this.idCountry = idCountry;
        this.timeSpan = timeSpan;
        this.pvpPoint = pvpPoint;
        this.listSpaceShip = listSpaceShip;
        this.listCard = listCard;
        this.listMiniShip = listMiniShip;
        this.vip = vip;
        this.clanName = clanName;
        this.clanAvatar = clanAvatar;
        this.clanAvatarVip = clanAvatarVip;
    }
}
