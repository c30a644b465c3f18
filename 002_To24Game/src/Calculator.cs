/*
 * Holds the arithmetic for a 24 card game. TransExpression turns a typed infix expression of whole
 * numbers, + - * / ^ and parentheses into a postfix string with # after each number.
 * Calculate(string) then evaluates that string on one static operand stack and returns null for
 * any malformed input or division by zero. IsCanTo24 tries four card values exhaustively for a way
 * to reach 24 and leaves the first one found in the static Answer string. NameToCtrl maps each
 * PuKePai value to the text it adds to an expression or to a command word.
 */
using System;
using System.Collections.Generic;

namespace To24Game
{
    /// <summary>
    /// Four rows of thirteen card values, A to K in each row, followed by twelve keypad entries;
    /// NameToCtrl gives each its text.
    /// </summary>
    public enum PuKePai
    {
        HXA,HX2,HX3,HX4,HX5,HX6,HX7,HX8,HX9,HX10,HXJ,HXQ,HXK,
        HTA,HT2,HT3,HT4,HT5,HT6,HT7,HT8,HT9,HT10,HTJ,HTQ,HTK,
        CHA,CH2,CH3,CH4,CH5,CH6,CH7,CH8,CH9,CH10,CHJ,CHQ,CHK,
        FPA,FP2,FP3,FP4,FP5,FP6,FP7,FP8,FP9,FP10,FPJ,FPQ,FPK,
        _Jia,_Jian,_Cheng,_Chu,_Zuo,_You,_Ok,_Del,_Clrscr,_Next,_Help,_Null
    }
    public enum GameHours
    {
        Preparation, GotIt, Flop, Gameing,
        TimeOver, Helping, OtherFlop, YouWin
    }
    /// <summary>
    /// ScoreMenu passes these member names as text to ScoreData.LoadHighscore, so renaming one
    /// changes which saved table is read.
    /// </summary>
    public enum GameMode
    {
        LossTime,
        LookTime,
        ModeTime
    }
    public enum ShowMessage
    {
        HelpMessage,
        ScoreMessage
    }
    public class Calculator
    {
        /// <summary>
        /// Written by IsCanTo24, which clears it at the start of each call and fills it with the
        /// first solution found, so it stays empty when the cards have none.
        /// </summary>
        public static string Answer;
        /// <summary>
        /// The two tables drive an operator-precedence parser. The left table scores the operator
        /// on top of the stack, the right table scores the incoming one, and Precede compares them.
        /// For the same arithmetic operator the left score is 10 higher (* is 50 against 40), so a
        /// second * pops the first and equal operators group from the left.
        /// </summary>
        static Dictionary<char, int> m_LeftPriority;     // 运算符优先级字典
        static Dictionary<char, int> m_RightPriority;
        static Stack<double> m_Stack;                    // 操作数栈
        //构造初始化操作符优先级字典
        static Calculator()
        {
            m_LeftPriority = new Dictionary<char, int>();
            m_RightPriority = new Dictionary<char, int>();
            m_Stack = new Stack<double>();

            if (m_LeftPriority.Count == 0)
            {
                m_LeftPriority.Add('=', 0);     //=
                // On the stack '(' scores only 10, so any incoming arithmetic operator is pushed
                // above it instead of popping it.
                m_LeftPriority.Add('(', 10);    //(
                m_LeftPriority.Add('*', 50);    //*
                m_LeftPriority.Add('/', 50);    /// /
                m_LeftPriority.Add('^', 70);    //^
                m_LeftPriority.Add('+', 30);    //+
                m_LeftPriority.Add('-', 30);    //-
                m_LeftPriority.Add(')', 80);    //)
            }

            if (m_RightPriority.Count == 0)
            {
                m_RightPriority.Add('=', 0);     //=
                // As an incoming character '(' scores 80, higher than any stack top that can
                // occur, so it is always pushed.
                m_RightPriority.Add('(', 80);    //(
                m_RightPriority.Add('*', 40);    //*
                m_RightPriority.Add('/', 40);    /// /
                m_RightPriority.Add('^', 60);    //^
                m_RightPriority.Add('+', 20);    //+
                m_RightPriority.Add('-', 20);    //-
                // As an incoming character ')' scores 10, so it pops every operator above the
                // matching '(' and then meets it with an equal score, which drops the '('.
                m_RightPriority.Add(')', 10);    //)
            }
        }

        /// <summary>
        ///判断操作符的优先级,使用字典比较
        /// </summary>
        /// <param name="op1">左边操作符</param>
        /// <param name="op2">右边操作符</param>
        /// <returns></returns>
        private static int Precede(char op1, char op2)
        {
            // Int32.CompareTo returns exactly -1, 0 or 1, which TransExpression's switch relies
            // on. A character missing from either table throws KeyNotFoundException.
            return m_LeftPriority[op1].CompareTo(m_RightPriority[op2]);
        }

        /// <summary>
        /// 操作数入栈
        /// </summary>
        /// <param name="operand">数值</param>
        private static void PushOperand(double operand)
        {
            m_Stack.Push(operand);
        }

        /// <summary>
        /// 得到两个操作数，发生错误时返回false
        /// </summary>
        /// <param name="operand1">第一个操作数</param>
        /// <param name="operand2">第二个操作数</param>
        /// <returns></returns>
        private static bool GetTwoOperands(ref double operand1, ref double operand2)
        {
            bool success = true;

            //出栈第一个操作数
            if (m_Stack.Count == 0)
            {
                m_Stack.Clear();
                success = false;
            }

            // operand1 is the top of the stack, the right-hand operand, and operand2 is the value
            // beneath it, the left-hand operand.
            operand1 = m_Stack.Pop();

            //出栈第二个操作数
            if (m_Stack.Count == 0)
            {
                m_Stack.Clear();
                success = false;
            }

            operand2 = m_Stack.Pop();

            return success;
        }

        /// <summary>
        /// 两个操作数进行指定的运算操作
        /// </summary>
        /// <param name="op">字符运算符</param>
        /// <returns>成功返回true</returns>
        private static bool Calculate(char op)
        {
            double operand1 = 0;
            double operand2 = 0;
            double result = 0;

            //得到参加运算的两个操作数
            bool success = GetTwoOperands(ref operand1, ref operand2);
            if (!success)
            {
                success = false;
                return success;
            }

            //按照指定的运算符进行运算
            switch (op)
            {
                case '+':
                    // operand2 is the left side: postfix 10#4#- pushes 10 and then 4, so '-' gives
                    // 10 - 4 = 6.
                    result = operand2 + operand1;
                    break;
                case '-':
                    result = operand2 - operand1;
                    break;
                case '*':
                    result = operand2 * operand1;
                    break;
                case '^':
                    // Pow(operand2, operand1): 2#3#^ gives 2 cubed, 8.
                    result = System.Math.Pow(operand2, operand1);
                    break;
                case '/':
                    // An exact zero divisor empties the stack and reports failure, which makes
                    // Calculate(string) return null.
                    if (operand1 == 0)
                    {
                        m_Stack.Clear();
                        success = false;
                    }
                    else
                    {
                        result = operand2 / operand1;
                    }
                    break;
                case ',':
                    break;
                case '.':
                    break;
                default:
                    break;
            }

            m_Stack.Push(result);

            return success;
        }

        /// <summary>
        /// 判断ch是否为运算符
        /// </summary>
        /// <param name="ch">字符串符号</param>
        /// <returns></returns>
        public static bool IsOperator(char ch)
        {
            // '=' is absent here even though both priority tables hold it, so TransExpression
            // never reads it from input and it can serve as the bottom-of-stack marker.
            return (ch == '(' || ch == ')' || ch == '+' ||
                ch == '-' || ch == '*' || ch == '/' || ch == '^');
        }
        public static bool IsOperator(string ch)
        {
            return ch == "(" || ch == ")" || ch == "+" ||
                ch == "-" || ch == "*" || ch == "/" || ch=="^";
        }
        /// <summary>
        /// 转换中缀表达为后缀表达式
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static string TransExpression(string expression)
        {
            Stack<char> operatorStack = new Stack<char>();
            // '=' has priority 0, so every operator is pushed above it and the final loop knows
            // where to stop.
            operatorStack.Push('=');
            int index = 0;
            string chPost = string.Empty;//输出的后缀表达式

            while (index < expression.Length)//判断每个字符确定它到底属于数值还
            {
                char ch = expression[index];
                //是运算符。数值入栈，运算符则要区分左右括号，直到遇到更低的运
                if (!IsOperator(ch) && (expression[index] >= '0' &&
                    expression[index] <= '9'))
                {
                    while (index < expression.Length && expression[index] >= '0' && expression[index] <= '9')
                    {
                        chPost += expression[index++].ToString();
                    }
                    chPost += "#";
                }
                else if (IsOperator(ch))        //是运算符
                {
                    // Case -1 pushes the incoming operator and case 0 drops a '(' matched by ')'.
                    // Case 1 outputs the stack top without advancing index, so the same incoming
                    // operator is compared again with the new top. For 2*3+4, '+' meets '*' (50
                    // against 20), so '*' is output; '+' is then pushed over '=', giving 2#3#*4#+.
                    switch (Precede(operatorStack.Peek(), ch))
                    {
                        case -1:
                            operatorStack.Push(ch);
                            index++;
                            break;
                        case 0:
                            operatorStack.Pop();
                            index++;
                            break;
                        case 1:
                            chPost += operatorStack.Pop();
                            break;
                    }
                }
                else
                {
                    index++;
                }
            }
            // Operators still stacked are appended in pop order. An unmatched parenthesis is
            // appended too and later makes Calculate(string) return null.
            while (operatorStack.Peek() != '=')
            {
                chPost += operatorStack.Pop();
            }
            return chPost;
        }

        /// <summary>
        /// 继续处理操作
        /// </summary>
        public static double? Calculate(string expression)
        {
            // The stack is static and an earlier failed call can leave values on it, so every
            // evaluation starts empty.
            m_Stack.Clear();
            double value;
            //将中缀表达式转为后缀表达式 
            string strPostfix = TransExpression(expression);
            //为后缀表达式加一个结束符 
            strPostfix += ' ';
            //假设strPrefix = "12#3 - 5#4 * +"  
            //现在开始处理后缀表达式 
            int i = 0;
            char ch = strPostfix[i];        //指向读入操作符的指针	
            bool success;
            //处理strPostfix直到遇到结束标志
            try
            {
                while (ch != ' ')
                {
                    if (ch == '+' || ch == '-' || ch == '*' || ch == '/' || ch == '^')//是操作符
                    {
                        success = Calculate(ch);
                        if (!success)
                        {
                            return null;
                        }
                        i++;
                        ch = strPostfix[i];
                    }
                    else if (ch == '#')     //是#则跳过 
                    {
                        i++;
                        ch = strPostfix[i];
                    }
                    else//否则为数值
                    {
                        // Anything else, such as a leftover '(' or ')', rejects the expression.
                        if (ch < '0' || ch > '9')
                            return null;
                        value = 0;
                        while (ch >= '0' && ch <= '9')
                        {
                            // Digits accumulate in base 10: "12#" gives 1, then 1 * 10 + 2 = 12,
                            // and the '#' or the end mark stops the loop.
                            value = value * 10 + Convert.ToDouble(ch.ToString());
                            i++;
                            ch = strPostfix[i];
                        }
                        m_Stack.Push(value);    //操作数入栈
                    }
                }
                // Exactly one value must be left; extra operands, for example "3 4" becoming "3#4#",
                // mean two numbers with no operator between them.
                if (m_Stack.Count != 1)
                    return null;
                double result = m_Stack.Pop();
                m_Stack.Clear();
                return result;
            }
            catch
            {
                // Reached for example by "+3", whose postfix 3#+ leaves only one operand for '+',
                // so the second Pop throws and the expression is rejected with null.
                return null;
            }
        }
        /// <summary>
        /// A value within 1e-6 of 24 counts as 24: a division such as 8/(3-8/3) misses it by
        /// rounding, while any other value that four cards from 1 to 13 make lies much further off.
        /// </summary>
        public static bool Is24(double value)
        {
            return Math.Abs(value - 24) < 1e-6;
        }
        /// <summary>
        /// 判断传入的4个1到13的整数是否可以加减成24
        /// </summary>
        /// <param name="choice"></param>
        /// <returns></returns>
        public static bool IsCanTo24(double[] choice)
        {
            // Searches two shapes over every order of the four values: first ((a o b) o c) o d,
            // with c and d allowed on either side, then (a o b) o (c o d). The first value within
            // Is24's tolerance of 24 returns true at once and is written to Answer. count is
            // raised only just before such a return, so the final line returns false whenever both
            // searches fail.
            int count = 0;//成功计数器
            // A bubble sort that orders choice ascending in place, changing the caller's array;
            // {8,3,8,3} becomes {3,3,8,8}. The order lets the duplicate check below compare each
            // value with its neighbour.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 3; j >= 1 + i; j--)
                {
                    if (choice[j] < choice[j - 1])
                    {
                        double tempInt = choice[j - 1];
                        choice[j - 1] = choice[j];
                        choice[j] = tempInt;
                    }
                }
            }
            double[] num = new double[4];
            double[] numend = new double[4];
            // The partial result as the left operand (+ - * /), then as the right one (- /).
            double[,] result = new double[4, 6];
            // The operator of each index above, so that the answer names the one that was used.
            string operators = "+-*/-/";
            Answer = string.Empty;
            for (int one = 0; one < 4; one++)
            {
                for (int two = 0; two < 4; two++)
                {
                    double numone = choice[two];
                    for (int s = 0; s < 4; s++)
                    {
                        // With the values sorted, a first operand equal to the previous one would
                        // repeat searches already made with the same values, so that first operand
                        // is skipped.
                        if ((two - 1) >= 0 && numone == choice[two - 1])
                        {
                            break;
                        }
                        if (s == two) continue;
                        double numtwo = choice[s];
                        num[0] = numone + numtwo;
                        num[1] = numone - numtwo;
                        num[2] = numone * numtwo;
                        // Division by zero gives Infinity or NaN rather than throwing, because
                        // these are doubles. Is24 allows for a fraction such as 8/3 that misses 24
                        // by rounding.
                        num[3] = numone / numtwo;
                        for (int three = 0; three < 4; three++)
                        {
                            if (three == two || three == s) continue;
                            double numthr = choice[three];
                            for (int j = 0; j < 4; j++)
                            {
                                result[j, 0] = num[j] + numthr;
                                result[j, 1] = num[j] - numthr;
                                result[j, 2] = num[j] * numthr;
                                result[j, 3] = num[j] / numthr;
                                // Indices 4 and 5 put numthr on the left, needed only for - and /
                                // where order matters; num[j] = 2 and numthr = 12 give 12 - 2 = 10
                                // and 12 / 2 = 6.
                                result[j, 4] = numthr - num[j];
                                result[j, 5] = numthr / num[j];
                            }
                            for (int f = 0; f < 4; f++)
                            {

                                if (f == two || f == s || f == three) continue;
                                double numfou = choice[f];
                                for (int i = 0; i < 4; i++)
                                {
                                    for (int j = 0; j < 6; j++)
                                    {
                                        // numfou on the right of the partial result, then on its left.
                                        double[] last = { result[i, j] + numfou, result[i, j] - numfou, result[i, j] * numfou, result[i, j] / numfou, numfou - result[i, j], numfou / result[i, j] };
                                        for (int k = 0; k < 6; k++)
                                        {
                                            if (Is24(last[k]))
                                            {
                                                // Answer is built from the inside out with the
                                                // indices that matched. j or k below 4 puts the new
                                                // card on the right, while 4 or 5 (operators '-' and
                                                // '/') puts it on the left. Cards 6, 2, 5, 4 with i
                                                // = 1, j = 2, k = 0 give ((6-2)*5)+4.
                                                Answer = "(" + numone.ToString() + operators[i] + numtwo.ToString() + ")";
                                                Answer = j < 4 ? "(" + Answer + operators[j] + numthr.ToString() + ")" :
                                                    "(" + numthr.ToString() + operators[j] + Answer + ")";
                                                Answer = k < 4 ? Answer + operators[k] + numfou.ToString() :
                                                    numfou.ToString() + operators[k] + Answer;
                                                count++;
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The second form joins two pairs, (a o b) o (c o d), with any of the four operators.
            for (int one = 0; one < 4; one++)
            {
                double numone = choice[one];
                for (int two = 0; two < 4; two++)
                {
                    if (two == one) continue;
                    double numtwo = choice[two];
                    num[0] = numone + numtwo;
                    num[1] = numone - numtwo;
                    num[2] = numone * numtwo;
                    num[3] = numone / numtwo;
                    for (int three = 0; three < 4; three++)
                    {
                        if (three == one || three == two) continue;
                        double numthr = choice[three];
                        for (int f = 0; f < 4; f++)
                        {

                            if (f == one || f == two || f == three) continue;
                            double numfou = choice[f];
                            numend[0] = numthr + numfou;
                            numend[1] = numthr - numfou;
                            numend[2] = numthr * numfou;
                            numend[3] = numthr / numfou;
                            for (int i = 0; i < 4; i++)
                            {
                                for (int j = 0; j < 4; j++)
                                {
                                    // Only four joining operators are needed here: a swapped - or
                                    // / between the pairs is tried when the loops reach the card
                                    // order with the pairs exchanged.
                                    double[] last = { num[i] + numend[j], num[i] - numend[j], num[i] * numend[j], num[i] / numend[j] };
                                    for (int k = 0; k < 4; k++)
                                    {
                                        if (Is24(last[k]))
                                        {
                                            // Cards 6, 4, 3, 2 with i = 2, j = 1, k = 2 give
                                            // (6*4)*(3-2).
                                            Answer = "(" + numone.ToString() + operators[i] + numtwo.ToString() + ")" + operators[k] +
                                                "(" + numthr.ToString() + operators[j] + numfou.ToString() + ")";
                                            count++;
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                
            }
            return count > 0;
        }
        public static string NameToCtrl(PuKePai paranName)
        {
            // Each card maps to its rank as text, Ace 1 to King 13, whatever its row. Keypad
            // entries map to the operator they insert or to a command word. Any value not listed
            // returns an empty string, the same as _Null.
            switch (paranName)
            {
                case PuKePai.HXA:
                case PuKePai.HTA:
                case PuKePai.CHA:
                case PuKePai.FPA: return "1";
                case PuKePai.HX2:
                case PuKePai.HT2:
                case PuKePai.CH2:
                case PuKePai.FP2: return "2";
                case PuKePai.HX3:
                case PuKePai.HT3:
                case PuKePai.CH3:
                case PuKePai.FP3: return "3";
                case PuKePai.HX4:
                case PuKePai.HT4:
                case PuKePai.CH4:
                case PuKePai.FP4: return "4";
                case PuKePai.HX5:
                case PuKePai.HT5:
                case PuKePai.CH5:
                case PuKePai.FP5: return "5";
                case PuKePai.HX6:
                case PuKePai.HT6:
                case PuKePai.CH6:
                case PuKePai.FP6: return "6";
                case PuKePai.HX7:
                case PuKePai.HT7:
                case PuKePai.CH7:
                case PuKePai.FP7: return "7";
                case PuKePai.HX8:
                case PuKePai.HT8:
                case PuKePai.CH8:
                case PuKePai.FP8: return "8";
                case PuKePai.HX9:
                case PuKePai.HT9:
                case PuKePai.CH9:
                case PuKePai.FP9: return "9";
                case PuKePai.HX10:
                case PuKePai.HT10:
                case PuKePai.CH10:
                case PuKePai.FP10: return "10";
                case PuKePai.HXJ:
                case PuKePai.HTJ:
                case PuKePai.CHJ:
                case PuKePai.FPJ: return "11";
                case PuKePai.HXQ:
                case PuKePai.HTQ:
                case PuKePai.CHQ:
                case PuKePai.FPQ: return "12";
                case PuKePai.HXK:
                case PuKePai.HTK:
                case PuKePai.CHK:
                case PuKePai.FPK: return "13";
                case PuKePai._Jia: return "+";
                case PuKePai._Jian: return "-";
                case PuKePai._Cheng: return "*";
                case PuKePai._Chu: return "/";
                case PuKePai._Zuo: return "(";
                case PuKePai._You: return ")";
                case PuKePai._Ok: return "=";
                case PuKePai._Del: return "Back";
                case PuKePai._Clrscr: return "Clrcsr";
                case PuKePai._Next: return "Next";
                case PuKePai._Help: return "Help";
                case PuKePai._Null: return string.Empty;
            }
            return string.Empty;
        }
    }
}
