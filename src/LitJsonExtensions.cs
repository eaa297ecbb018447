/*
 * Extension methods that read typed values from a LitJson.JsonData object by key and write keyed
 * properties to a JsonWriter. Every reader takes its target by ref and assigns it only when the
 * key exists, so the caller's prior value is the default for absent keys. Several readers come in
 * two argument orders with identical bodies. Writers emit the property name followed by its value,
 * and Unity vector, colour and rotation types are flattened into one property per component.
 */
using LitJson;

public static class LitJsonExtensions {


	/// <summary>
	/// Returns the child under key only when it is a JSON object; a missing key or any other kind
	/// of value gives null.
	/// </summary>
	public static LitJson.JsonData FindObject(this LitJson.JsonData jd, string key) {
        if(!jd.Keys.Contains(key))
            return null;
        if(!jd[key].IsObject)
            return null;
        return jd[key];
    }

    public static void ReadString(this LitJson.JsonData jd, ref string val, string key) {
        if(jd.Keys.Contains(key)) {
            val = jd[key].GetString();
        }
    }

    public static void Read(this LitJson.JsonData jd, string key, ref string val) {
        if(jd.Keys.Contains(key)) {
            val = jd[key].GetString();
        }
    }

    /// <summary>
    /// ReadLong assigns the GetNatural result directly; ReadInt and the int, uint and ulong
    /// overloads narrow it with a cast.
    /// </summary>
    public static void ReadLong(this LitJson.JsonData jd, ref long val, string key) {
		if(jd.Keys.Contains(key)) {
            val = jd[key].GetNatural();
        }
    }

    public static void ReadInt(this LitJson.JsonData jd, ref int val, string key) {
		if(jd.Keys.Contains(key)) {
            val = (int) jd[key].GetNatural();
        }
    }

	public static void Read(this LitJson.JsonData jd, string key, ref int val) {
		if(jd.Keys.Contains(key)) {
            val = (int) jd[key].GetNatural();
        }
    }

	public static void Read(this LitJson.JsonData jd, string key, ref uint val) {
		if(jd.Keys.Contains(key)) {
            val = (uint) jd[key].GetNatural();
        }
    }

	public static void Read(this LitJson.JsonData jd, string key, ref ulong val) {
		if(jd.Keys.Contains(key)) {
            val = (ulong) jd[key].GetNatural();
        }
    }

    /// <summary>
    /// Accepts a JSON boolean, or a natural where exactly 1 means true and any other natural false;
    /// a key holding another kind leaves val as it was.
    /// </summary>
    public static void Read(this LitJson.JsonData jd, ref bool val, string key) {
		if(jd.Keys.Contains(key)) {
            if(jd[key].IsBoolean) {
                val = jd[key].GetBoolean();
            }

            if(jd[key].IsNatural) {
                if(jd[key].GetNatural() == 1)
                    val = true;
                else
                    val = false;
            }
        }
    }

    public static void Read(this LitJson.JsonData jd, string key, ref bool val) {
		if(jd.Keys.Contains(key)) {
            if(jd[key].IsBoolean) {
                val = jd[key].GetBoolean();
            }

            if(jd[key].IsNatural) {
                if(jd[key].GetNatural() == 1)
                    val = true;
                else
                    val = false;
            }
        }
    }
    
	/// <summary>
	/// Takes a real value cast to float, or a natural converted implicitly, e.g. 3 reads as 3.0;
	/// any other kind leaves val unchanged.
	/// </summary>
	public static void ReadFloat(this LitJson.JsonData jd, ref float val, string key) {
		if(jd.Keys.Contains(key)) {
            if(jd[key].IsReal) {
                val = (float) jd[key].GetReal();
            }else if(jd[key].IsNatural) {
                val = jd[key].GetNatural();
            }
        }
    }

	public static void Read(this LitJson.JsonData jd, string key, ref float val) {
		if(jd.Keys.Contains(key)) {
            if(jd[key].IsReal) {
                val = (float) jd[key].GetReal();
            }else if(jd[key].IsNatural) {
                val = jd[key].GetNatural();
            }
        }
    }

    /// <summary>
    /// Writes the key then opens the object; the caller closes it with the writer's matching
    /// WriteObjectEnd, as with WriteArrayStart and WriteArrayEnd.
    /// </summary>
    public static void WriteObjectStart(this LitJson.JsonWriter writer, string key) {
        writer.WritePropertyName(key);
        writer.WriteObjectStart();
    }
    public static void WriteArrayStart(this LitJson.JsonWriter writer, string key) {
        writer.WritePropertyName(key);
        writer.WriteArrayStart();
    }
    public static void Write(this LitJson.JsonWriter writer, string key, bool value) {
        writer.WritePropertyName(key);
        writer.Write(value);
    }

    public static void Write(this LitJson.JsonWriter writer, string key, float value) {
        writer.WritePropertyName(key);
        writer.Write(value);
    }
    
	public static void Write(this LitJson.JsonWriter writer, string key, int value) {
        writer.WritePropertyName(key);
        writer.Write(value);
    }
    
	public static void Write(this LitJson.JsonWriter writer, string key, ulong value) {
        writer.WritePropertyName(key);
        writer.Write(value);
    }
    
	public static void Write(this LitJson.JsonWriter writer, string key, string value) {
        writer.WritePropertyName(key);
        writer.Write(value);
    }
    
	/// <summary>
	/// A Vector3 becomes three sibling properties, e.g. key "pos" writes pos.x, pos.y and pos.z;
	/// the Color and Quaternion overloads do the same with r, g, b, a and x, y, z, w.
	/// </summary>
	public static void Write(this LitJson.JsonWriter writer, string key, UnityEngine.Vector3 value) {
        writer.WritePropertyName(key + ".x");
        writer.Write(value.x);
        writer.WritePropertyName(key + ".y");
        writer.Write(value.y);
        writer.WritePropertyName(key + ".z");
        writer.Write(value.z);
    }

    public static void Write(this LitJson.JsonWriter writer, string key, UnityEngine.Color val)
    {
        writer.WritePropertyName(key + ".r");
        writer.Write(val.r);
        writer.WritePropertyName(key + ".g");
        writer.Write(val.g);
        writer.WritePropertyName(key + ".b");
        writer.Write(val.b);
        writer.WritePropertyName(key + ".a");
        writer.Write(val.a);
    }

    public static void Write(this LitJson.JsonWriter writer, string key, UnityEngine.Quaternion value) {
        writer.WritePropertyName(key + ".x");
        writer.Write(value.x);
        writer.WritePropertyName(key + ".y");
        writer.Write(value.y);
        writer.WritePropertyName(key + ".z");
        writer.Write(value.z);
        writer.WritePropertyName(key + ".w");
        writer.Write(value.w);
    }
}
