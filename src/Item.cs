/*
 * Holds one item's stats and display data; the full constructor also loads its sprite, while the
 * parameterless one sets ID to -1, which the inventory code treats as an empty slot.
 */
using UnityEngine;

public class Item
{
    public int ID { get; set; }
    public string Title { get; set; }
    public int Value { get; set; }
    public int Power { get; set; }
    public int Defense { get; set; }
    public int Vitality { get; set; }
    public string Description { get; set; }
    public bool Stackable { get; set; }

    public int Rarity { get; set; }
    public bool Consumable { get; set; }
    public string Slug { get; set; }

    public Sprite Sprite { get; set; }


    //Constructor
    public Item(int id, string title, int value, int power, int hp, int defense, string description, bool stackable, int rarity, bool consumable, string slug)
    {
        this.ID = id;
        this.Title = title;
        this.Value = value;
        this.Power = power;
        this.Vitality = hp;
        this.Defense = defense;
        this.Description = description;
        this.Stackable = stackable;
        this.Rarity = rarity;
        this.Consumable = consumable;
        this.Slug = slug;
        // The Resources path is built from the slug, e.g. slug "sword" gives "Items/sword"; if no
        // asset is found there, Sprite stays null.
        this.Sprite = Resources.Load<Sprite>("Items/"+slug);


    }
    public Item()
    {
        this.ID = -1;
    }
}
