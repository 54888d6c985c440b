using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

internal class Module1
{
    [DllImport("kernel32.dll", EntryPoint = "VirtualProtect")]
    private static extern unsafe bool VirtualProtect(byte* p0, int p1, uint p2, ref uint p3);

    /// <summary>
    /// XORs each char with the low 16 bits of key, since the int result is cast back to char.
    /// Applying it twice with the same key restores the input.
    /// </summary>
    public static string SERT(string value, int key)
    {
        // Only a caller inside this same assembly gets text; any other caller gets null.
        if (Assembly.GetExecutingAssembly().FullName == Assembly.GetCallingAssembly().FullName)
        {
            var stringBuilder = new StringBuilder();
            for (var index = 0; index < value.Length; index++)
            {
                stringBuilder.Append((char)(value[index] ^ key));
            }
            return stringBuilder.ToString();
        }

        return null;
    }

    /// <summary>
    /// Key chars repeat cyclically: with a 3-char key, text index 5 uses key[2]. An empty key
    /// throws DivideByZeroException, and empty text returns an empty string.
    /// </summary>
    public static string XorCipher(string text, string key)
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int index = 0; index < text.Length; index++)
        {
            char c = (char)(text[index] ^ key[index % key.Length]);
            stringBuilder.Append(c);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Behaves exactly like XorCipher, so either one reverses the other's output.
    /// </summary>
    public static string XorCipher2(string text, string key)
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int index = 0; index < text.Length; index++)
        {
            char c = (char)(text[index] ^ key[index % key.Length]);
            stringBuilder.Append(c);
        }
        return stringBuilder.ToString();
    }

    public static string Token01()
    {
        return "p91p9a966p8dd015659397c2f098ddbf";
    }

    public static string Token02()
    {
        return "yf47168b19a2f2014fae18d466yay650";
    }

    public static string Token03()
    {
        return "a225d3f6d1795986432ba29c0a00ea0f";
    }

    public static string Token04()
    {
        return "a7961ff0d39d18ebe2dcb45a5f7b1cb6";
    }

    public static string Token05()
    {
        return "yaa23c4ba3afy664e71b513ad25aad85";
    }

    public static string Token06()
    {
        return "a241ffd12bbeefdc4b427e4ed5ea90aa";
    }

    public static string Token07()
    {
        return "y95fayac6eeydde5ed1y476451911e8a";
    }

    public static string Token08()
    {
        return "ybd4b28e1eadyc5beaa12ay60y5a4430";
    }

    public static string Token09()
    {
        return "y1y99cbe2552yb520cd80479918102c8";
    }

    public static string Token10()
    {
        return "a0192c7e69a473913a92fd3aef427164";
    }

    public static string Token11()
    {
        return "d87cf65442dd41af767aacaf8fc3a1ae";
    }

    public static string Token12()
    {
        return "c7cf0f03b9eb24fc4b4d0b4f75efed19";
    }
}
