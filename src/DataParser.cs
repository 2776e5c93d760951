/*
 * Converts int arrays to strings with values joined by '|', and parses such strings back into int
 * or float arrays. Writing and then reading a non-empty int array gives the same values back.
 */
using System;
using System.Collections.Generic;
using System.Text;

/*
 * Класс, который проставлняет разделители в строку из int[] и обратно
 */
public class DataParser {
    private const char outSeparanor = ';';
    private const char innerSeparanor = '|';

    //Запись массива int-ов в строку
    static public string WriteIntMass(int[] incomeMass) {
        StringBuilder outString = new StringBuilder();
        foreach (int st in incomeMass) {
            outString.Append(st);
            outString.Append(innerSeparanor);
        }
        // Drops the '|' added after the last value, so {3,5} becomes "3|5". An empty array leaves
        // Length at 0, and Remove(-1, 1) throws.
        outString.Remove(outString.Length - 1, 1);
        return outString.ToString();
    }

    //Чтение массива int-ов из строки
    static public int[] ReadIntMass(string inputString) {
        string[] splitString = inputString.Split(innerSeparanor);
        int[] incomeMass = new int[splitString.Length];
        for (int i = 0; i < splitString.Length; i++)
            incomeMass[i] = Convert.ToInt32(splitString[i]);
        return incomeMass;
    }

    static public float[] ReadFloatMass(string inputString) {
        string[] splitString = inputString.Split(innerSeparanor);
        float[] incomeMass = new float[splitString.Length];
        for (int i = 0; i < splitString.Length; i++)
            incomeMass[i] = Convert.ToSingle(splitString[i]);
        return incomeMass;
    }

}
