/*
 * Holds one player's name, power, speed and money, carried by MessageData.valueDate.
 */
using UnityEngine;

public class Date_mes
{
    public string name;
    public int power_num;
    public float speed;
    public int playerInt;
    public int money;
    public int hearttext;
    public int sex;
}
