/*
 * Holds the level catalogue as static arrays: a fixed list of built-in level names and a list of
 * custom level names that starts empty. Lookups compare names exactly and return a position or a
 * flag. Those positions are the same indices that GameConfiguration.game_level holds when other
 * scripts choose which name to decode or check for the last level. The built-in lookup falls back
 * to 0 for an unknown name, while the custom lookup returns -1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Levels : MonoBehaviour {
    /// <summary>
    /// Static and shared across scenes. When is_build is false, entries are read by position with
    /// game_level, so their order sets the custom level sequence. While it is empty, IsExist
    /// returns false and FindCustomLevelPositon returns -1.
    /// </summary>
    public static string[] custom_level_names = new string[] { };

    /// <summary>
    /// Linear scan with string.Equals, which is ordinal and case-sensitive, so "level 001" does not
    /// match "Level 001". It returns at the first hit, so a duplicate is simply found once.
    /// </summary>
    public static bool IsExist(string name) {
        foreach (string item in custom_level_names) {
            if (item.Equals(name)) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the index of the first exact match, which is the level number minus one: "Level 003
    /// 6x6" gives 2. A name not in the list also yields 0, the index of "Level 001  6x6", so the
    /// result alone does not show whether the name was found.
    /// </summary>
    public static int FindBuildLevelPosition(string level_name) {
        for (int i = 0; i < LEVELS_NAMES.Length; i++) {
            if (LEVELS_NAMES[i].Equals(level_name)) {
                return i;
            }
        }
        return 0;
    }
    /// <summary>
    /// Same scan over the custom names, but a miss returns -1. No real index can equal -1, so
    /// callers can tell found from not found.
    /// </summary>
    public static int FindCustomLevelPositon(string level_name) {
        for (int i = 0; i < custom_level_names.Length; i++) {
            if (custom_level_names[i].Equals(level_name)) {
                return i;
            }
        }
        return -1;
    }           
    public static bool x = false;
    public static bool o = true;

    /// <summary>
    /// Each entry is "Level", a three-digit number, two spaces, then the board size, and lookups
    /// need that exact spacing. There are 275 entries, five per size, from 6x6 up to 60x60. Entry i
    /// is level i + 1 with side 6 + i / 5 (integer division), so index 12 gives "Level 013  8x8".
    /// OnCollision treats index Length - 1 as the final built-in level.
    /// </summary>
    public static string[] LEVELS_NAMES = {"Level 001  6x6", "Level 002  6x6", "Level 003  6x6", "Level 004  6x6", "Level 005  6x6", "Level 006  7x7", "Level 007  7x7", "Level 008  7x7", "Level 009  7x7", "Level 010  7x7", "Level 011  8x8", "Level 012  8x8", "Level 013  8x8", "Level 014  8x8", "Level 015  8x8", "Level 016  9x9", "Level 017  9x9", "Level 018  9x9", "Level 019  9x9", "Level 020  9x9", "Level 021  10x10", "Level 022  10x10", "Level 023  10x10", "Level 024  10x10", "Level 025  10x10", "Level 026  11x11", "Level 027  11x11", "Level 028  11x11", "Level 029  11x11", "Level 030  11x11", "Level 031  12x12", "Level 032  12x12", "Level 033  12x12", "Level 034  12x12", "Level 035  12x12", "Level 036  13x13", "Level 037  13x13", "Level 038  13x13", "Level 039  13x13", "Level 040  13x13", "Level 041  14x14", "Level 042  14x14", "Level 043  14x14", "Level 044  14x14", "Level 045  14x14", "Level 046  15x15", "Level 047  15x15", "Level 048  15x15", "Level 049  15x15", "Level 050  15x15", "Level 051  16x16", "Level 052  16x16", "Level 053  16x16", "Level 054  16x16", "Level 055  16x16", "Level 056  17x17", "Level 057  17x17", "Level 058  17x17", "Level 059  17x17", "Level 060  17x17", "Level 061  18x18", "Level 062  18x18", "Level 063  18x18", "Level 064  18x18", "Level 065  18x18", "Level 066  19x19", "Level 067  19x19", "Level 068  19x19", "Level 069  19x19", "Level 070  19x19", "Level 071  20x20", "Level 072  20x20", "Level 073  20x20", "Level 074  20x20", "Level 075  20x20", "Level 076  21x21", "Level 077  21x21", "Level 078  21x21", "Level 079  21x21", "Level 080  21x21", "Level 081  22x22", "Level 082  22x22", "Level 083  22x22", "Level 084  22x22", "Level 085  22x22", "Level 086  23x23", "Level 087  23x23", "Level 088  23x23", "Level 089  23x23", "Level 090  23x23", "Level 091  24x24", "Level 092  24x24", "Level 093  24x24", "Level 094  24x24", "Level 095  24x24", "Level 096  25x25", "Level 097  25x25", "Level 098  25x25", "Level 099  25x25", "Level 100  25x25", "Level 101  26x26", "Level 102  26x26", "Level 103  26x26", "Level 104  26x26", "Level 105  26x26", "Level 106  27x27", "Level 107  27x27", "Level 108  27x27", "Level 109  27x27", "Level 110  27x27", "Level 111  28x28", "Level 112  28x28", "Level 113  28x28", "Level 114  28x28", "Level 115  28x28", "Level 116  29x29", "Level 117  29x29", "Level 118  29x29", "Level 119  29x29", "Level 120  29x29", "Level 121  30x30", "Level 122  30x30", "Level 123  30x30", "Level 124  30x30", "Level 125  30x30", "Level 126  31x31", "Level 127  31x31", "Level 128  31x31", "Level 129  31x31", "Level 130  31x31", "Level 131  32x32", "Level 132  32x32", "Level 133  32x32", "Level 134  32x32", "Level 135  32x32", "Level 136  33x33", "Level 137  33x33", "Level 138  33x33", "Level 139  33x33", "Level 140  33x33", "Level 141  34x34", "Level 142  34x34", "Level 143  34x34", "Level 144  34x34", "Level 145  34x34", "Level 146  35x35", "Level 147  35x35", "Level 148  35x35", "Level 149  35x35", "Level 150  35x35", "Level 151  36x36", "Level 152  36x36", "Level 153  36x36", "Level 154  36x36", "Level 155  36x36", "Level 156  37x37", "Level 157  37x37", "Level 158  37x37", "Level 159  37x37", "Level 160  37x37", "Level 161  38x38", "Level 162  38x38", "Level 163  38x38", "Level 164  38x38", "Level 165  38x38", "Level 166  39x39", "Level 167  39x39", "Level 168  39x39", "Level 169  39x39", "Level 170  39x39", "Level 171  40x40", "Level 172  40x40", "Level 173  40x40", "Level 174  40x40", "Level 175  40x40", "Level 176  41x41", "Level 177  41x41", "Level 178  41x41", "Level 179  41x41", "Level 180  41x41", "Level 181  42x42", "Level 182  42x42", "Level 183  42x42", "Level 184  42x42", "Level 185  42x42", "Level 186  43x43", "Level 187  43x43", "Level 188  43x43", "Level 189  43x43", "Level 190  43x43", "Level 191  44x44", "Level 192  44x44", "Level 193  44x44", "Level 194  44x44", "Level 195  44x44", "Level 196  45x45", "Level 197  45x45", "Level 198  45x45", "Level 199  45x45", "Level 200  45x45", "Level 201  46x46", "Level 202  46x46", "Level 203  46x46", "Level 204  46x46", "Level 205  46x46", "Level 206  47x47", "Level 207  47x47", "Level 208  47x47", "Level 209  47x47", "Level 210  47x47", "Level 211  48x48", "Level 212  48x48", "Level 213  48x48", "Level 214  48x48", "Level 215  48x48", "Level 216  49x49", "Level 217  49x49", "Level 218  49x49", "Level 219  49x49", "Level 220  49x49", "Level 221  50x50", "Level 222  50x50", "Level 223  50x50", "Level 224  50x50", "Level 225  50x50", "Level 226  51x51", "Level 227  51x51", "Level 228  51x51", "Level 229  51x51", "Level 230  51x51", "Level 231  52x52", "Level 232  52x52", "Level 233  52x52", "Level 234  52x52", "Level 235  52x52", "Level 236  53x53", "Level 237  53x53", "Level 238  53x53", "Level 239  53x53", "Level 240  53x53", "Level 241  54x54", "Level 242  54x54", "Level 243  54x54", "Level 244  54x54", "Level 245  54x54", "Level 246  55x55", "Level 247  55x55", "Level 248  55x55", "Level 249  55x55", "Level 250  55x55", "Level 251  56x56", "Level 252  56x56", "Level 253  56x56", "Level 254  56x56", "Level 255  56x56", "Level 256  57x57", "Level 257  57x57", "Level 258  57x57", "Level 259  57x57", "Level 260  57x57", "Level 261  58x58", "Level 262  58x58", "Level 263  58x58", "Level 264  58x58", "Level 265  58x58", "Level 266  59x59", "Level 267  59x59", "Level 268  59x59", "Level 269  59x59", "Level 270  59x59", "Level 271  60x60", "Level 272  60x60", "Level 273  60x60", "Level 274  60x60", "Level 275  60x60" };
}
