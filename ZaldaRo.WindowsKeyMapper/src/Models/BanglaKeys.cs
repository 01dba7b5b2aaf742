/*
 * Holds Bengali sign strings and a few fixed currency and letter strings as settable properties on
 * one shared static instance. Most sign values are made by writing a consonant plus a sign and
 * then dropping the consonant's leading UTF-16 code unit.
 */
using System.Linq;
using System.Text.Json.Serialization;
namespace ZaldaRo.WindowsKeyMapper.Models
{
    public class BanglaKeys
    {

        /// <summary>
        /// Every property is set once, when this instance is created. The field and all setters are
        /// public, so callers can replace the instance or change any value.
        /// </summary>
        public static BanglaKeys Instance = new BanglaKeys();

        /// <summary>
        /// Skip(1) drops ক, the first code unit, so KA holds only the sign that followed it. KI
        /// through KNG and BISARGA are built the same way.
        /// </summary>
        public string KA { get; set; }=string.Join("",("কা").ToCharArray().Skip(1).ToList());
        public string KI { get; set; }=string.Join("",("কি").ToCharArray().Skip(1).ToList());
        public string KII { get; set; }=string.Join("",("কী").ToCharArray().Skip(1).ToList());
        public string KU { get; set; }=string.Join("",("কু").ToCharArray().Skip(1).ToList());
        public string KUU { get; set; }=string.Join("",("কূ").ToCharArray().Skip(1).ToList());
        public string KE { get; set; }=string.Join("",("কে").ToCharArray().Skip(1).ToList());
        public string KEI { get; set; }=string.Join("",("কৈ").ToCharArray().Skip(1).ToList());
        public string KO { get; set; }=string.Join("", ("কো").ToCharArray().Skip(1).ToList());
        public string KOU { get; set; }=string.Join("",("কৌ").ToCharArray().Skip(1).ToList());
        public string KRI { get; set; }=string.Join("",("কৃ").ToCharArray().Skip(1).ToList());
        public string KNG { get; set; }=string.Join("",("কং").ToCharArray().Skip(1).ToList());
        /// <summary>
        /// Two code units follow ক here, so WA holds a two-character string rather than a single
        /// sign.
        /// </summary>
        public string WA { get; set; }=string.Join("",("ক্য").ToCharArray().Skip(1).ToList());

        public string BISARGA { get; set; }=string.Join("", ("কঃ").ToCharArray().Skip(1).ToList());
        /// <summary>
        /// Skip(2).Take(1) keeps only the third of the five code units, which is the joining sign
        /// between ব and জ.
        /// </summary>
        public string HASANT { get; set; }=string.Join("", ("কব্জা").ToCharArray().Skip(2).Take(1).ToList());

        /// <summary>
        /// Take(1) keeps exactly one code unit after ক, even if the literal held more.
        /// </summary>
        public string CHANDRABINDU { get; set; }=string.Join("", ("কঁ").ToCharArray().Skip(1).Take(1).ToList());
        /// <summary>
        /// CURRENCY and RUPEE are separate properties with the same default, so changing one leaves
        /// the other unchanged.
        /// </summary>
        public string CURRENCY { get; set; } = "₹";
        public string TAKA { get; set; } = "৳";
        public string RUPEE { get; set; } = "₹";
        public string UNGA { get; set; } = "ঙ";
        public string YENGE { get; set; } ="ঞ";
    }
}
