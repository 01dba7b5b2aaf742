/*
 * Abstract holder of a script's character codes as settable int properties: vowels, consonants,
 * signs, vowel signs, virama, digits and common ASCII keys. The letter and sign codes keep the int
 * default of 0 until a subclass or caller assigns them. Only the KEY_ properties and IsInited have
 * initial values. Because every code is an int, a char compares with them directly after implicit
 * widening. Every setter is public, so any holder of an instance can change its codes.
 */
using ZaldaRo.Indian.Contract;
namespace ZaldaRo.Indian.Text
{
    public abstract class WrittenScript : IWrittenScript
    {
        #region public
        /// <summary>
        /// Bounds of a character range held for the script; both are 0 until set.
        /// </summary>
        public int StartRange { get; set; }
        public int EndRange { get; set; }

        #region Vowels
        //semi-vowels
        public int SEMI_ANJI { get; set; }
        public int SEMI_CANDRABINDU { get; set; }
        public int SEMI_ANUSVARA { get; set; }
        public int SEMI_VISARGA { get; set; }

        // vowels
        public int VOWEL_2436 { get; set; }
        /// <summary>
        /// Each vowel code is an independent per-instance value; nothing here checks that two codes
        /// differ.
        /// </summary>
        public int VOWEL_A { get; set; }
        public int VOWEL_AA { get; set; }
        public int VOWEL_I { get; set; }
        public int VOWEL_II { get; set; }
        public int VOWEL_U { get; set; }
        public int VOWEL_UU { get; set; }
        public int VOWEL_RI { get; set; }
        public int VOWEL_LI { get; set; }
        public int VOWEL_2445 { get; set; }
        public int VOWEL_2446 { get; set; }
        public int VOWEL_E { get; set; }
        public int VOWEL_AI { get; set; }
        public int VOWEL_2449 { get; set; }
        public int VOWEL_2450 { get; set; }
        public int VOWEL_O { get; set; }
        public int VOWEL_OU { get; set; }
        #endregion
        #region Consonants

        /// <summary>
        /// Consonant codes are grouped in rows of five under a shared name prefix.
        /// </summary>
        public int CONSONANT_K_KA { get; set; }
        public int CONSONANT_K_KHA { get; set; }
        public int CONSONANT_K_GA { get; set; }
        public int CONSONANT_K_GHA { get; set; }
        public int CONSONANT_K_NG { get; set; }

        public int CONSONANT_C_CHA { get; set; }
        public int CONSONANT_C_CHHA { get; set; }
        public int CONSONANT_C_JA { get; set; }
        public int CONSONANT_C_JHA { get; set; }
        public int CONSONANT_C_NG { get; set; }

        public int CONSONANT_D_TA { get; set; }
        public int CONSONANT_D_THA { get; set; }
        public int CONSONANT_D_DA { get; set; }
        public int CONSONANT_D_DHA { get; set; }
        public int CONSONANT_D_NA { get; set; }

        public int CONSONANT_T_TA { get; set; }
        public int CONSONANT_T_THA { get; set; }
        public int CONSONANT_T_DA { get; set; }
        public int CONSONANT_T_DHA { get; set; }
        public int CONSONANT_T_NA { get; set; }

        public int CONSONANT_2473 { get; set; }
        public int CONSONANT_P_PA { get; set; }
        public int CONSONANT_P_PHA { get; set; }
        public int CONSONANT_P_BA { get; set; }
        public int CONSONANT_P_BHA { get; set; }
        public int CONSONANT_P_MA { get; set; }

        public int CONSONANT_A_JA { get; set; }
        public int CONSONANT_A_RA { get; set; }
        public int CONSONANT_2481 { get; set; }
        public int CONSONANT_A_LA { get; set; }
        public int CONSONANT_2483 { get; set; }

        public int CONSONANT_2484 { get; set; }
        public int CONSONANT_2485 { get; set; }
        public int CONSONANT_A_SHA { get; set; }
        public int CONSONANT_A_SHHA { get; set; }
        public int CONSONANT_A_SA { get; set; }
        public int CONSONANT_A_HA { get; set; }

        #endregion
        public int SIGN_2490 { get; set; }
        public int SIGN_2491 { get; set; }
        public int SIGN_NUKTA { get; set; }
        public int SIGN_AVAGRAHA { get; set; }

        // MATRA or kar
        public int MATRA_AA { get; set; }
        /// <summary>
        /// Vowel sign codes, kept apart from the independent vowel codes above.
        /// </summary>
        public int MATRA_I { get; set; }
        public int MATRA_II { get; set; }
        public int MATRA_U { get; set; }
        public int MATRA_UU { get; set; }
        public int MATRA_RI { get; set; }
        public int SIGN_2500 { get; set; }
        public int SIGN_2501 { get; set; }
        public int SIGN_2502 { get; set; }
        public int MATRA_E { get; set; }
        public int MATRA_AI { get; set; }
        public int SIGN_2505 { get; set; }
        public int SIGN_2506 { get; set; }
        public int MATRA_O { get; set; }
        public int MATRA_OU { get; set; }

        /// <summary>
        /// IndianScriptManager's akshar and syllable counts compare characters against a
        /// SEMI_VIRAMA value to detect a conjunct.
        /// </summary>
        public int SEMI_VIRAMA { get; set; }
        //Bengali consonant
        public int CONSONANT_A_TA { get; set; }
        public int SIGN_2511 { get; set; }
        public int SIGN_2512 { get; set; }
        public int SIGN_2513 { get; set; }
        public int SIGN_2514 { get; set; }
        public int SIGN_2515 { get; set; }
        public int SIGN_2516 { get; set; }
        public int SIGN_2517 { get; set; }
        public int SIGN_2518 { get; set; }
        public int SIGN_AU { get; set; }
        public int SIGN_2520 { get; set; }
        public int SIGN_2521 { get; set; }
        public int SIGN_2522 { get; set; }
        public int SIGN_2523 { get; set; }
        public int CONSONANT_A_RHA { get; set; }

        public int CONSONANT_A_RHHA { get; set; }
        public int SIGN_2526 { get; set; }
        public int CONSONANT_A_YA { get; set; }
        public int CONSONANT_A_RI { get; set; }
        public int CONSONANT_A_LI { get; set; }
        public int SIGN_LI { get; set; }

        public int SIGN_2531 { get; set; }
        public int SIGN_2532 { get; set; }
        public int SIGN_2533 { get; set; }

        // Bengali digit
        public int DIGIT_ZERO { get; set; }
        /// <summary>
        /// Digit codes, like the letters, stay 0 until assigned.
        /// </summary>
        public int DIGIT_ONE { get; set; }
        public int DIGIT_TWO { get; set; }
        public int DIGIT_THREE { get; set; }
        public int DIGIT_FOUR { get; set; }
        public int DIGIT_FIVE { get; set; }
        public int DIGIT_SIX { get; set; }
        public int DIGIT_SEVEN { get; set; }
        public int DIGIT_EIGHT { get; set; }
        public int DIGIT_NINE { get; set; }

        public int SIGN_MIDDLE_DIAGONAL { get; set; }
        public int SIGN_LOWER_DIAGONA { get; set; }
        public int SIGN_RUPEE_MARK { get; set; }
        public int SIGN_2547 { get; set; }
        public int SIGN_2548 { get; set; }
        public int SIGN_2549 { get; set; }
        public int SIGN_2550 { get; set; }
        public int SIGN_2551 { get; set; }
        public int SIGN_2552 { get; set; }
        public int SIGN_2553 { get; set; }
        public int SIGN_2554 { get; set; }
        public int SIGN_2555 { get; set; }
        public int SIGN_2556 { get; set; }
        public int SIGN_2557 { get; set; }
        public int SIGN_2558 { get; set; }


        /// <summary>
        /// Unlike the script codes, these start from char literals converted implicitly to int, so
        /// they hold their ASCII values without any setup.
        /// </summary>
        public int KEY_SPACE { get; set; } = ' ';
        public int KEY_FULLSTOP { get; set; } = '.';
        public int KEY_COMMA { get; set; } = ',';
        public int KEY_SEMICOLON { get; set; } = ';';
        public int KEY_COLON { get; set; } = ':';

        public int KEY_SINGLEQUOTE { get; set; } = '\'';
        public int KEY_DOUBLEQUOTE { get; set; } = '"';
        public int KEY_NEWLINE { get; set; } = '\n';
        public int KEY_TAB { get; set; } = '\t';
        public int KEY_PERCENT { get; set; } = '%';

        public int KEY_BRAKET1S { get; set; } = '(';
        public int KEY_BRAKET1E { get; set; } = ')';
        public int KEY_PLUS { get; set; } = '+';
        public int KEY_MINUS { get; set; } = '-';
        public int KEY_QUESTION { get; set; } = '?';
        public int KEY_EXCLAIM { get; set; } = '!';
        public int KEY_SLASH { get; set; } = '/';

        /// <summary>
        /// Starts false, and no member of this class changes it.
        /// </summary>
        public bool IsInited { get; set; } = false;
        #endregion

        /// <summary>
        /// Leaves every script code at 0; only the KEY_ defaults and IsInited have values
        /// afterwards.
        /// </summary>
        public WrittenScript() { }

        /// <summary>
        /// Returns the argument unchanged on every path, including null and empty. It is virtual,
        /// so a subclass may override it.
        /// </summary>
        public virtual string MonthToSafeString(string month)
        {
            if (string.IsNullOrEmpty(month))
            {
                return month;
            }
            return month;
        }

    }
}
