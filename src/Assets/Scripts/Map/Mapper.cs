/*
 * Holds ten fixed tables of opaque strings and, once Initialize has run, exposes them in order
 * through Mainlevels, one table per level, alongside an empty public list named levelZero. The
 * tables are field initializers, so they exist from construction. Mainlevels stays null until
 * Initialize is called, so callers must call it before indexing that array.
 */
using System.Collections.Generic;
using System.Security.Cryptography;

using UnityEngine;

using UnityEngine.UI;


namespace DollWar_Second
{
    public class Mapper : MonoBehaviour
    {
        /// <summary>
        /// Initialize replaces this with a new empty list on every call, so anything added before
        /// that call is dropped; nothing in this class adds to it.
        /// </summary>
        [HideInInspector] public List<string> levelZero;

        /// <summary>
        /// The level tables are used exactly as written. Every table starts with the same first
        /// entry, and some entries repeat within a table and across tables. Lengths differ (14 for
        /// levelOne, 15 for levelThree, 16 for levelFive), so code that reads them must use each
        /// array's own Length rather than a fixed size.
        /// </summary>
        private string[] levelOne = { "/WDjH3HB2isvFxePI7goGw==", "HofkYnvSsTWoMjUGQhX8yw==", "nsn/ZahgHtpeacb6Rh3zwg==", "v5aZBfJgPDClVvX/DqY8YA==", "WMxgYhZteKPDahLRtIbD5g==", "etDFi5jD5aXIYpO/BXxT2w==", "VAwK+1CudNdjs/RRBfMk8Q==", "Lv+mg+DHI79jYJ6JFnBJ2g==", "T2zj/EMxHzxWC8w62ltSfA==", "1IVEVr7E7LolNssEadYPpQ==", "JavvZnjgfF5Q626R1/5xOA==", "ZhQrmAcW37YgtHJECC9kzB+kY1qUGpz6loikCGYPpzs=", "yMHjNnPSv8C8V6tYuenh2g==", "/HLG5fTXB5Vmlhl+RGIs9g==" };
        private string[] levelTwo = { "/WDjH3HB2isvFxePI7goGw==", "IKfGBgb8F+52TkqN5TyaNg==", "03ujyOQ15xEXVK5EyidOiw==", "KDAENT3cYSvNAktlZdiUQA==", "mKmoiL7xZBePZlhTnRzerg==", "sowW1u6tdcEQpgCK3SIwqg==", "mKmoiL7xZBePZlhTnRzerg==", "Qql58LYD4fZmiDhvV/0y3Q==", "XBoy/yCATJ46DQct9vluWA==", "p0JWFZ+tbltPZMQKv0jsAw==", "JavvZnjgfF5Q626R1/5xOA==", "ZhQrmAcW37YgtHJECC9kzL2+Gp3Np10/3hVTqFta8tU=", "RCtIMn0YrQrX5dfkbEuthQ==", "rf1TuW/BfMs139ZuIBT97g==" };
        private string[] levelThree = { "/WDjH3HB2isvFxePI7goGw==", "uUo1+aIJ8QOFPhDzdDMtAQ==", "75Li1XtSBnoBsdV6DRLZlQ==", "XsJjigbM9nACGhdXN0B1nw==", "mVDGvRkHDAuxhVj2MvGBLw==", "sowW1u6tdcEQpgCK3SIwqg==", "mKmoiL7xZBePZlhTnRzerg==", "n71sZ3+6yYMEU+6RrEEQ+Q==", "t2AiGmd06PV/gbne6x5Smg==", "sqLZr8FrcjKhD+jm8iAyVQ==", "PRSRpIIQdwS/5UwpTsgo+A==", "NWGLoRtzCeEjxJueKivddw==", "x2zGxyurUyFAsAnVDCF40A==", "RkdBoWRYufQrDiLKIp/d8Q==", "srb2QXIDRUZmcqDQSIriDg==" };
        private string[] levelFour = { "/WDjH3HB2isvFxePI7goGw==", "sjtAuhwLoradRQ80xRlmWw==", "R6vvSE8aQNiyzyMcL8rf6Q==", "ngTD17kYtlfmgav+pv+oWw==", "0V0/Mv2NOCXZPWNqigYuTQ==", "etDFi5jD5aXIYpO/BXxT2w==", "VAwK+1CudNdjs/RRBfMk8Q==", "175kF8F4gF/58rP6ZCR2Yw==", "7UT5fru7frxUatna3HH0xg==", "l06dF8HLdfvCEjFuoRVieA==", "JavvZnjgfF5Q626R1/5xOA==", "e7qUvXbinTYZxe1Ifx2jpw==", "yMHjNnPSv8C8V6tYuenh2g==", "/HLG5fTXB5Vmlhl+RGIs9g==" };
        private string[] levelFive = { "/WDjH3HB2isvFxePI7goGw==", "IKfGBgb8F+52TkqN5TyaNg==", "ck5eShRRwiIYWP7hEur4LQ==", "x8fZMA20YpZldnad6r1fxw==", "VAwK+1CudNdjs/RRBfMk8Q==", "sowW1u6tdcEQpgCK3SIwqg==", "7UT5fru7frxUatna3HH0xg==", "PdMlI4sRU7a+Dsspk2wSkQ==", "7UT5fru7frxUatna3HH0xg==", "/4rL0or/ojQZtQfbnSaM2Q==", "MCFhz/2Icxujsr25B8Sz4g==", "0KcJXLBWNSAqQzuGULhV5g==", "GuhlVnxOHsxKknrk5aQliw==", "L7yif8qT3XHl1y6auYoSJA==", "RCtIMn0YrQrX5dfkbEuthQ==", "RMOfy/NKPhAT/c6jxFS9Wg==" };
        private string[] levelSix = { "/WDjH3HB2isvFxePI7goGw==", "TcoQuX+wBXWy90QAY4z3Ag==", "Wv3HVqVuiAMeyLnq8edMxg==", "2i4XSCU3G8JK8l4dpNyiCA==", "t2AiGmd06PV/gbne6x5Smg==", "n71sZ3+6yYMEU+6RrEEQ+Q==", "7UT5fru7frxUatna3HH0xg==", "aMzKpedQbkNsWnVHviaUtw==", "C38TRU6yK0WUxO66xafa2g==", "GdB3n0vgV29xhdf1YSgCxA==", "PRSRpIIQdwS/5UwpTsgo+A==", "phe/IXmDIn5meMuhCYTDpg==", "BNTbbGagerjw5CPNJ3gE9w==", "ENPWaI2vKfk79JkaY+zCdQ==", "qlGd/ZCcjKvq7PkL63Wn9Q==" };
        private string[] levelSeven = { "/WDjH3HB2isvFxePI7goGw==", "IKfGBgb8F+52TkqN5TyaNg==", "z6Kfj/hpjjuDFjEW9LssbQ==", "qt0kGmmYsdGSqWtBIavQ6w==", "xwZqnhvS6n5ZLz0HK2PG1A==", "etDFi5jD5aXIYpO/BXxT2w==", "7UT5fru7frxUatna3HH0xg==", "bV3GJq6WQ7Gw/VzQlmzLqg==", "7UT5fru7frxUatna3HH0xg==", "XszvwHvJ+Vk7tA75lpqkrQ==", "PRSRpIIQdwS/5UwpTsgo+A==", "ZhQrmAcW37YgtHJECC9kzB+kY1qUGpz6loikCGYPpzs=", "tsX+R+Yx/9/xw9m6s2s0lQ==", "YOWuQahiVHypYchNh/HQNw==", "htEMFn1TQfhKzHQSwcRnYw==" };
        private string[] levelEight = { "/WDjH3HB2isvFxePI7goGw==", "M3WadqyeiHl5C+G/2f4bLw==", "N2SwHRGXOzz524Z9PisA6Q==", "2+3N8Y+N1zCbyMMdJh9xDg==", "uWX1hvRr9DyazFT54l89tw==", "Qql58LYD4fZmiDhvV/0y3Q==", "VAwK+1CudNdjs/RRBfMk8Q==", "sowW1u6tdcEQpgCK3SIwqg==", "bTt0kCuPbttvbsH76XA2JQ==", "f7ldzL6wi+6g7VPIug3xTA==", "JavvZnjgfF5Q626R1/5xOA==", "BjkbvQsLcU+6zYt/8mO32g==", "TAnuMOny2j96eRt6X+8p9Q==", "E5r4X74on93DgitePPaqzw==" };
        private string[] levelNine = { "/WDjH3HB2isvFxePI7goGw==", "6drhw/KbGaa8GsMXp0rc6Q==", "03ujyOQ15xEXVK5EyidOiw==", "KDAENT3cYSvNAktlZdiUQA==", "mKmoiL7xZBePZlhTnRzerg==", "sowW1u6tdcEQpgCK3SIwqg==", "7UT5fru7frxUatna3HH0xg==", "aMzKpedQbkNsWnVHviaUtw==", "zZDeQGkCUl5A6vjZHY9vkQ==", "yVh1PfyiRiJtf8LnYWDNzA==", "MCFhz/2Icxujsr25B8Sz4g==", "PDWH7+Q3XDBZVrz//SRzCA==", "u+K1LdG0QrOMBd2fdkpXpA==", "RXy+r6KF5KtZ0/Q7bRIr2Q==", "2hX5MJXGThoIq+9WRNS5NA==", "r7EZu/aTXNrn2ltsP9Nq7w==" };
        private string[] levelTen = { "/WDjH3HB2isvFxePI7goGw==", "Qbky9/UnjWk/9pJ7NQ2Ejg==", "RIVSnmmn8Z6FxRrX5VABoA==", "pC1z+E6gRSG/xvFy7oYrqw==", "i0rVVZDbUhj/za7hPp99Rg==", "sowW1u6tdcEQpgCK3SIwqg==", "7UT5fru7frxUatna3HH0xg==", "sowW1u6tdcEQpgCK3SIwqg==", "uWX1hvRr9DyazFT54l89tw==", "in3RzzEyedvmN4c12wPbgQ==", "PRSRpIIQdwS/5UwpTsgo+A==", "vbJ9gVSCNYRQn4rOsE+kOw==", "7bs7thD10Oj3sh60jztVgw==", "oo/AybYfJE+X42Sl+qlqMQ==", "srb2QXIDRUZmcqDQSIriDg==" };

        /// <summary>
        /// A jagged array where index 0 is levelOne and index 9 is levelTen. It holds the same
        /// array objects as the private fields, so writing into one of its elements also changes
        /// the matching private table.
        /// </summary>
        public string[][] Mainlevels;

        /// <summary>
        /// Can be called more than once: each call rebuilds Mainlevels from the same unchanged
        /// tables and resets levelZero to empty.
        /// </summary>
        public void Initialize()
        {
            levelZero = new List<string>();
            // The order here sets level numbering: Mainlevels[k] is the table for level k+1. For
            // example, Mainlevels[4] is levelFive with 16 entries.
            Mainlevels = new string[][] { this.levelOne, this.levelTwo, levelThree, levelFour, levelFive, levelSix, levelSeven, levelEight, levelNine, levelTen };
        }
    }
}
