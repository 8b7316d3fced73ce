// One item of a gift code's first set: the item (1 gold, 2 power, 3 crystals, …) and its amount.
public class Infor1
{
    public int id;
    public int data;
}
