namespace ZaldaRo.Indian.Text
{
    /*
     * https://en.wikipedia.org/wiki/Bengali_(Unicode_block)
     */
    // https://unicode.org/charts/PDF/U0980.pdf

    public interface IWrittenScript
    {
        int StartRange { get; set; } //0x0980;
        int EndRange { get; set; }  //0x09FF;

        // https://unicode.org/charts/PDF/U0980.pdf


        int SEMI_ANJI { get; set; }
        int SEMI_CANDRABINDU { get; set; }
        int SEMI_ANUSVARA { get; set; }
        int SEMI_VISARGA { get; set; }

        int VOWEL_2436 { get; set; } //0x984; //CBSC

        int VOWEL_A { get; set; } // 0x0985;
        int VOWEL_AA { get; set; }
        int VOWEL_I { get; set; }
        int VOWEL_II { get; set; }
        int VOWEL_U { get; set; }
        int VOWEL_UU { get; set; }
        int VOWEL_RI { get; set; } // 0x098B;
        int VOWEL_LI { get; set; } // 0x098C;
        int VOWEL_2445 { get; set; } //0x98D; //CBSC
        int VOWEL_2446 { get; set; } //0x98E; //CBSC
        int VOWEL_E { get; set; } //0x98F;
        int VOWEL_AI { get; set; }
        int VOWEL_2449 { get; set; } // 0x991; CBSC
        int VOWEL_2450 { get; set; }// 0x992; CBSC
        int VOWEL_O { get; set; }
        int VOWEL_OU { get; set; }

        int CONSONANT_K_KA { get; set; } //0x0995;
        int CONSONANT_K_KHA { get; set; }
        int CONSONANT_K_GA { get; set; }
        int CONSONANT_K_GHA { get; set; }
        int CONSONANT_K_NG { get; set; } //0x0999;
        int CONSONANT_C_CHA { get; set; }
        int CONSONANT_C_CHHA { get; set; }
        int CONSONANT_C_JA { get; set; }
        int CONSONANT_C_JHA { get; set; }
        int CONSONANT_C_NG { get; set; }
        int CONSONANT_D_TA { get; set; }
        int CONSONANT_D_THA { get; set; }
        int CONSONANT_D_DA { get; set; }
        int CONSONANT_D_DHA { get; set; }
        int CONSONANT_D_NA { get; set; }
        int CONSONANT_T_TA { get; set; }
        int CONSONANT_T_THA { get; set; }
        int CONSONANT_T_DA { get; set; }
        int CONSONANT_T_DHA { get; set; }
        int CONSONANT_T_NA { get; set; }
        int CONSONANT_2473 { get; set; } //0x9A9; //CMN
        int CONSONANT_P_PA { get; set; }
        int CONSONANT_P_PHA { get; set; }
        int CONSONANT_P_BA { get; set; }
        int CONSONANT_P_BHA { get; set; }
        int CONSONANT_P_MA { get; set; }
        int CONSONANT_A_JA { get; set; }
        int CONSONANT_A_RA { get; set; }
        int CONSONANT_2481 { get; set; } //0x09B1 ; //CMN
        int CONSONANT_A_LA { get; set; }
        int CONSONANT_2483 { get; set; } //0x9B3; //CMN
        int CONSONANT_2484 { get; set; } //0x9B4; //CMN
        int CONSONANT_2485 { get; set; } //0x9B5; //CMN

        int CONSONANT_A_SHA { get; set; } //0x9B6;
        int CONSONANT_A_SHHA { get; set; }  //0x9B7;
        int CONSONANT_A_SA { get; set; }  //0x9B8;
        int CONSONANT_A_HA { get; set; }  //0x9B9;
        int SIGN_2490 { get; set; } //0x9BA; //CMN
        int SIGN_2491 { get; set; } // 0x09BB; //CMN
        int SIGN_NUKTA { get; set; } //0x9BC;
        int SIGN_AVAGRAHA { get; set; } //0x09BD;
        int MATRA_AA { get; set; } //0x9BE;
        int MATRA_I { get; set; } //0x9BF;
        int MATRA_II { get; set; } // 0x9C0;
        int MATRA_U { get; set; } // 0x9C1;
        int MATRA_UU { get; set; } //0x9C2;
        int MATRA_RI { get; set; } // 0x9C3;
        int SIGN_2500 { get; set; } //0x9C4; //CMN
        int SIGN_2501 { get; set; } //0x9C5; //CMN
        int SIGN_2502 { get; set; } //0x9C6; //CMN
        int MATRA_E { get; set; } //0x9C7;
        int MATRA_AI { get; set; } //0x9C8;
        int SIGN_2505 { get; set; } //0x9C9; //CMN
        int SIGN_2506 { get; set; } //0x9CA; //CMN
        int MATRA_O { get; set; } // 0x9CB;
        int MATRA_OU { get; set; } //0x9CC;
        int SEMI_VIRAMA { get; set; } //0x9CD;
        int CONSONANT_A_TA { get; set; } //0x9CE;
        int SIGN_2511 { get; set; } //0x9CF;
        int SIGN_2512 { get; set; } //0x09D0; //CMN
        int SIGN_2513 { get; set; } //0x09D1; //CMN
        int SIGN_2514 { get; set; } //0x09D2; //CMN
        int SIGN_2515 { get; set; } //0x09D3; //CMN
        int SIGN_2516 { get; set; } //0x09D4; //CMN
        int SIGN_2517 { get; set; } //0x09D5; //CMN
        int SIGN_2518 { get; set; } //0x09D6; //CMN
        int SIGN_AU { get; set; } // 0x09D7;
        int SIGN_2520 { get; set; } //0x09D8; //CMN
        int SIGN_2521 { get; set; } //0x09D9; //CMN
        int SIGN_2522 { get; set; } //0x09DA; //CMN
        int SIGN_2523 { get; set; } //0x09DB; //CMN
        int CONSONANT_A_RHA { get; set; } //0x09DC;
        int CONSONANT_A_RHHA { get; set; } // 0x09DD;
        int SIGN_2526 { get; set; } //0x09DE; //CMN
        int CONSONANT_A_YA { get; set; } //0x09DF;
        int CONSONANT_A_RI { get; set; } // 0x09E0;
        int CONSONANT_A_LI { get; set; } //0x09E1;
        int SIGN_LI { get; set; } //0x09E2; //CMN
        int SIGN_2531 { get; set; } //0x09E3;
        int SIGN_2532 { get; set; } //0x9E4;
        int SIGN_2533 { get; set; } //0x9E5;

        int DIGIT_ZERO { get; set; } //0x9E6;
        int DIGIT_ONE { get; set; } // 0x9E7;
        int DIGIT_TWO { get; set; } // 0x9E8;
        int DIGIT_THREE { get; set; } //0x9E9;
        int DIGIT_FOUR { get; set; } //0x9EA;
        int DIGIT_FIVE { get; set; } //0x9EB;
        int DIGIT_SIX { get; set; } //0x9EC;
        int DIGIT_SEVEN { get; set; } //0x9ED;
        int DIGIT_EIGHT { get; set; } //0x9EE;
        int DIGIT_NINE { get; set; } //0x9EF;
        int SIGN_MIDDLE_DIAGONAL { get; set; } //0x9F0;
        int SIGN_LOWER_DIAGONA { get; set; } //0x9F1;

        int SIGN_RUPEE_MARK { get; set; } //0x9F2;

        int SIGN_2547 { get; set; } //0x9F3;
        int SIGN_2548 { get; set; } //0x9F4;
        int SIGN_2549 { get; set; } //0x9F5; //CMN
        int SIGN_2550 { get; set; } //0x9F6; //CMN
        int SIGN_2551 { get; set; } //0x9F7; //CMN
        int SIGN_2552 { get; set; } //0x9F8; //CMN
        int SIGN_2553 { get; set; } //0x9F9; //CMN
        int SIGN_2554 { get; set; } //0x9FA; //CMN
        int SIGN_2555 { get; set; } //0x9FB; //CMN
        int SIGN_2556 { get; set; } //0x9FC; //CMN
        int SIGN_2557 { get; set; } //0x9FD; //CMN
        int SIGN_2558 { get; set; } //0x9FE; //CMN

        int KEY_SPACE { get; set; }
        int KEY_FULLSTOP { get; set; }
        int KEY_COMMA { get; set; }
        int KEY_SEMICOLON { get; set; }
        int KEY_COLON { get; set; }
        int KEY_SINGLEQUOTE { get; set; }
        int KEY_DOUBLEQUOTE { get; set; }
        int KEY_NEWLINE { get; set; }
        int KEY_TAB { get; set; }
        int KEY_PERCENT { get; set; }
        int KEY_BRAKET1S { get; set; }
        int KEY_BRAKET1E { get; set; }
        int KEY_PLUS { get; set; }
        int KEY_MINUS { get; set; }
        int KEY_QUESTION { get; set; }
        int KEY_EXCLAIM { get; set; }
        int KEY_SLASH { get; set; }
        string MonthToSafeString(string month);
    }
}
