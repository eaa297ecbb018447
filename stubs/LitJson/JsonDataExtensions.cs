// Stand-in for the older LitJson fork's JsonData members (LitJson): C# 14 extension members over the LitJson 0.19.0 package.
namespace LitJson
{
    public static class JsonDataExtensions
    {
        extension(JsonData d)
        {
            /// <summary>True for a whole number (int or long).</summary>
            public bool IsNatural { get { return d.IsInt || d.IsLong; } }

            /// <summary>True for a number with a fraction (double).</summary>
            public bool IsReal { get { return d.IsDouble; } }

            public long GetNatural()
            {
                if (d.IsLong) return (long)d;
                if (d.IsDouble) return (long)(double)d;
                return (int)d;
            }

            public double GetReal()
            {
                return d.IsDouble ? (double)d : d.GetNatural();
            }

            public string GetString() { return (string)d; }

            public bool GetBoolean() { return (bool)d; }
        }
    }
}
