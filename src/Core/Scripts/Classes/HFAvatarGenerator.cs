/*
 * Builds a random avatar code for one or two characters by picking numbered sprite keys from
 * ManagerScript.S.Avatars. Setup counts how many keys exist for each part and gender, and
 * GenerateAvatarPart later picks a random number below that count. Setup must run first; until it
 * does, every count is zero and each part comes out as a blank " " entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class HFAvatarGenerator
{
    public enum Gender
    {
        Male,
        Female,

    }
    /// <summary>
    /// Count of sprite keys found for each part and gender, filled by Setup and used as the
    /// exclusive upper bound for the random part number.
    /// </summary>
    int    headsMale, headsFemale, eyesMale, eyesFemale, bodiesMale, bodiesFemale, 
        accessoriesMale,accessoriesFemale,hairMale,hairFemale, glassesMale, glassesFemale;


    public void Setup()
    {
        List<string> keys = new List<string>(ManagerScript.S.Avatars.Keys);
        // RemoveAll returns how many keys matched and also drops them, so a key whose name holds
        // two of these tags is counted only under the first one checked.
        headsMale = keys.RemoveAll(x => x.Contains("Head_M"));
        headsFemale = keys.RemoveAll(x => x.Contains("Head_F"));
        eyesMale= keys.RemoveAll(x => x.Contains("Eyes_M"));
        eyesFemale= keys.RemoveAll(x => x.Contains("Eyes_F"));
        bodiesMale= keys.RemoveAll(x => x.Contains("Body_M"));
        bodiesFemale= keys.RemoveAll(x => x.Contains("Body_F"));
        accessoriesMale= keys.RemoveAll(x => x.Contains("Accessory_M"));
        accessoriesFemale= keys.RemoveAll(x => x.Contains("Accessory_F"));
        hairMale= keys.RemoveAll(x => x.Contains("Hair_M"));
        hairFemale = keys.RemoveAll(x => x.Contains("Hair_F"));
        glassesMale = keys.RemoveAll(x => x.Contains("Glasses_M"));
        glassesFemale = keys.RemoveAll(x => x.Contains("Glasses_F"));

    }
    /// <summary>
    /// This represents the list of what will appear when this person enters the game
    /// </summary>
    public string GetAvatarString( int characterNum)
    {
        // At most two characters are built, since Gender has only two values and index k is cast
        // to it.
        if (characterNum > 2)
        {
            characterNum = 2;
        }
        // Produces "count|parts|parts", for example "1|Head_M_03,Body_M_00,Hair_M_01,Eyes_M_02".
        string s = characterNum + "|";
        for (int k = 0; k < characterNum; k++)
        {
            // The first character (k = 0) is always Male and the second is Female.
            Gender gender = (Gender)k;

            s += GenerateAvatarPart("Head", gender);
            s += ",";
            s += GenerateAvatarPart("Body", gender);
            s += ",";
            s += GenerateAvatarPart("Hair", gender);
            s += ",";
            s += GenerateAvatarPart("Eyes", gender);


            if (Random.Range(0, 100) < 35)//Chance of Charm
            {
                s += ",";
                s += GenerateAvatarPart("Accessory", gender);
            }

            if (gender == Gender.Female)
            {
                if (Random.Range(0, 100) < 35)//Chance of Glasses
                {
                    s += ",";
                    s += GenerateAvatarPart("Glasses", gender);
                }
            }
            else
            {
                // Males get a 25% roll for a Glasses part, then a second 35% Accessory roll, so a
                // male can end up with two Accessory entries.
                if (Random.Range(0, 100) < 25)//Chance of Beard
                {
                    s += ",";
                    s += GenerateAvatarPart("Glasses", gender);
                }
                if (Random.Range(0, 100) < 35)//Chance of Charm
                {
                    s += ",";
                    s += GenerateAvatarPart("Accessory", gender);
                }
            }
            s += "|";
        }
        // Drops the "|" added after the last character.
        s = s.Remove(s.Length - 1, 1);
        return s;
    }
    private string GenerateAvatarPart(string bodyPart, Gender requiredGender)
    {
        string s = bodyPart;
        switch (requiredGender)
        {
            case Gender.Female:
                s += "_F_";
                break;
            case Gender.Male:
                s += "_M_";
                break;

        }

        // If Setup has not run, or no keys match this part and gender, num stays 0 and the else
        // branch below is taken.
        int num = 0;
        switch (s)
        {
            case "Head_F_":
                num = headsFemale;
                break;
            case "Head_M_":
                num = headsMale;
                break;
            case "Body_F_":
                num = bodiesFemale;
                break;
            case "Body_M_":
                num = bodiesMale;
                break;
            case "Hair_F_":
                num = hairFemale;
                break;
            case "Hair_M_":
                num = hairMale;
                break;
            case "Eyes_F_":
                num = eyesFemale;
                break;
            case "Eyes_M_":
                num = eyesMale;
                break;
            case "Accessory_F_":
                num = accessoriesFemale;
                break;
            case "Accessory_M_":
                num = accessoriesMale;
                break;
            case "Glasses_F_":
                num = glassesFemale;
                break;
            case "Glasses_M_":
                num = glassesMale;
                break;
        }
        if (num > 0)
        {
            // The part number ranges from 0 to num - 1 and is padded to two digits, so with 5
            // female hair keys the result is one of Hair_F_00 to Hair_F_04; keys are expected to
            // be numbered this way starting at 00.
            int choice = Random.Range(0, num);
            string spart = choice.ToString("D2");
            s += spart;
        }
        else
        {
            // A blank entry keeps the comma layout intact, and HFAvatarMaker removes these blanks
            // before showing sprites.
            s= " ";
        }

        return s;
    }

}
