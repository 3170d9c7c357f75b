/*
 * Drives a five-star rating row and picks a support address when the component wakes. RateAsButton
 * lights the first n stars and shows unlit ones for the rest, while OnDisable resets all five to
 * unlit so the row starts empty next time. Awake replaces the field's initial address with one
 * chosen from the app's company name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RateAs : MonoBehaviour {

    static Dictionary<string, int> bz;
    /// <summary>
    /// starsOn and starsOff are paired by index, and each needs at least five entries because every
    /// loop reaches index 4.
    /// </summary>
    public GameObject[] starsOn;
    public GameObject[] starsOff;

    string email = "support08@mail.example";


    void OnDisable()
    {
        for (int i = 0; i < 5; i++)
        {
            starsOn[i].SetActive(false);
            starsOff[i].SetActive(true);
        }
    }

    void Awake()
    {
        email = GetEmail();
    }
    /// <summary>
    /// The company name is lowercased and trimmed, so matching ignores case and outer spaces, and
    /// an unmatched name yields an empty string.
    /// </summary>
    string GetEmail()
    {
        string returnemail = Application.companyName;

        string company = returnemail.ToLower().Trim();
        switch (company)
        {
                default: returnemail = string.Empty; break;

            case "dorsatix": returnemail = "support01@mail.example"; break;

            case "talnedex": returnemail = "support02@mail.example"; break;

            case "talnelor": returnemail = "support03@mail.example"; break;

            case "dalbevex": returnemail = "support04@mail.example"; break;

            case "fensazo": returnemail = "support05@mail.example"; break;

            case "zendevex": returnemail = "support06@mail.example"; break;

            case "briberio": returnemail = "support07@mail.example"; break;

            case "lanridor": returnemail = "support08@mail.example"; break;

            case "norrotec": returnemail = "support09@mail.example"; break;

            case "fenvivo": returnemail = "support10@mail.example"; break;

            case "valdatix": returnemail = "support11@mail.example"; break;

            case "galnonor": returnemail = "support12@mail.example"; break;

            case "torsavia": returnemail = "support13@mail.example"; break;

            case "branotor": returnemail = "support14@mail.example"; break;

            case "ixsaro": returnemail = "support15@mail.example"; break;

            case "melleto": returnemail = "support16@mail.example"; break;

            case "calrolor": returnemail = "support17@mail.example"; break;

        }

        return returnemail;
    }

    /// <summary>
    /// For n = 3, stars 0–2 turn on and 3–4 off, and n = 0 lights none; n must not be negative and
    /// needs arrays at least n long.
    /// </summary>
    public void RateAsButton(int n)
    {
        for (int i = 0; i < n; i++)
        {
            starsOn[i].SetActive(true);
            starsOff[i].SetActive(false);
        }

        for (int i = n; i < 5; i++)
        {
            starsOn[i].SetActive(false);
            starsOff[i].SetActive(true);
        }

    }

}
