/*
 * Carries continue and pause commands as booleans through a subject that replays the latest one,
 * so a subscriber added later still receives it at once.
 */
using System;
using System.Reactive.Subjects;

namespace Pelvazo.Threading;

public class RepeatedTaskRunnerControl {
    private readonly ISubject<bool> _actionSubject = new ReplaySubject<bool>(1);

    public void Subscribe(Action continueAction, Action pauseAction) {
        // Each call adds another subscription; true invokes continueAction and false invokes
        // pauseAction.
        _actionSubject.Subscribe(
            action => {
                if(action) {
                    continueAction();
                    return;
                }
                pauseAction();
            }
        );
    }

    public void Continue() {
        _actionSubject.OnNext(true);
    }

    public void Pause() {
        _actionSubject.OnNext(false);
    }
}
