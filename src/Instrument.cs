/*
 * A tool is a part whose work duration and model depend on an upgrade level. Start reads the level
 * saved for its tool type and passes it to SetInstrument. SetInstrument takes the work time and
 * copies the mesh and material from that level's reference renderer.
 */
using UnityEngine;

public class Instrument : Item
{

    public int instrumentId;
    
    /// <summary>
    /// Work duration per level; it needs an entry for every level that can be saved.
    /// </summary>
    public float[] workTimeLevels;
    /// <summary>
    /// Default value; SetInstrument overwrites it.
    /// </summary>
    public float workTime = 10;

    public Characteristic characteristic;
    public Characteristic[] allCharacteristics;

    [System.Serializable]
    public class Characteristic
    {
        public Sprite icon;
        public Renderer rend;
    }

	public AudioClip[] soundsWork;

	public string textFixating;
	public string textReleasing;

	// Use this for initialization
	void Start ()
    {
        int level = 0;
        // Objects that carry a Colorizator skip level setup.
        if (!GetComponent<Colorizator>())
        {
            switch (instrumentType)
            {
                case InstrumentType._HAMMER:
                    level = PlayerPrefs.GetInt("HammerId");
                    break;

                case InstrumentType._WRENCH:
                    level = PlayerPrefs.GetInt("WrenchId");
                    break;

                case InstrumentType._DRILL:
                    level = PlayerPrefs.GetInt("DrillId");
                    break;

                // The hand tool, like any unlisted type, uses level 0.
                case InstrumentType._HAND:
                    level = 0;
                    break;
            }

            SetInstrument(level);
        }
    }

    /// <summary>
    /// Both arrays are indexed by level, so a saved level of 2 needs at least three entries in
    /// each. A larger level throws.
    /// </summary>
    public void SetInstrument(int level)
    {
        workTime = workTimeLevels[level];
        characteristic = allCharacteristics[level];

        GetComponent<MeshFilter>().mesh = characteristic.rend.GetComponent<MeshFilter>().mesh;
        GetComponent<Renderer>().material = characteristic.rend.material;
    }
}
