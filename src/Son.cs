/*
 * Fun runs the base version and then prints "son"; Start builds three delegates through Test and
 * then calls each one.
 */
using UnityEngine;

public class Son : Father
{
    delegate void A();
    
    A a1;A a2;A a3;

    public override void Fun()
    {
        base.Fun();

        print("son");
    }
    // Use this for initialization
    void Start () {
        Test();

        a1();
        a2();
        a3();

    }
    public void Test()
    {
        int i = 1;
        // The three delegates share the captured variable i rather than copies of its value, so
        // after Test sets i to 3, each of them prints 3.
        a1 = delegate ()
        {
            print(i);
        };
        i = 2;
        a2 = delegate ()
        {
            print(i);
        };
        i = 3;
        a3 = delegate ()
        {
            print(i);
        };
    }
}
